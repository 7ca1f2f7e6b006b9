// Stands in for UniRx's Unity bridges: UnityEvent and uGUI events as observables, AsyncOperation
// completion, and the project's long-press trigger.
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction action = () => observer.OnNext(default);
                unityEvent.AddListener(action);
                return Disposable.Create(() => unityEvent.RemoveListener(action));
            }).AsUniRx();
        }

        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
        {
            return Rx.Create<T>(observer =>
            {
                UnityAction<T> action = observer.OnNext;
                unityEvent.AddListener(action);
                return Disposable.Create(() => unityEvent.RemoveListener(action));
            }).AsUniRx();
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return button.onClick.AsObservable();
        }

        /// <summary>Sends the current state on subscribe, then each change.</summary>
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return Rx.Defer(() => toggle.onValueChanged.AsObservable().StartWith(toggle.isOn)).AsUniRx();
        }

        /// <summary>Sends the current text on subscribe, then each change.</summary>
        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return Rx.Defer(() => inputField.onValueChanged.AsObservable().StartWith(inputField.text)).AsUniRx();
        }
    }

    public static class AsyncOperationExtensions
    {
        /// <summary>Sends the operation once it is done (checked now, then each frame) and completes.</summary>
        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation) where T : AsyncOperation
        {
            return Observable.EveryUpdate().StartWith(0L).Where(_ => asyncOperation.isDone).Take(1)
                .Select(_ => asyncOperation).AsUniRx();
        }
    }

    /// <summary>Fires when the pointer stays down on this object for IntervalSecond.</summary>
    public class ObservableLongPointerDownTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public float IntervalSecond = 1f;

        /// <summary>
        /// Nothing here completes this subject; UniRx's trigger completes it when the component is
        /// destroyed, which subscribers here never see.
        /// </summary>
        private Subject<Unit> onLongPointerDown;
        private float? raiseTime;

        public IObservable<Unit> OnLongPointerDownAsObservable()
        {
            return (onLongPointerDown ??= new Subject<Unit>()).AsUniRx();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // This uses game time (Time.time), where UniRx uses Time.realtimeSinceStartup, so a
            // slowed or zero Time.timeScale delays or holds the event here.
            raiseTime = Time.time + IntervalSecond;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            raiseTime = null;
        }

        private void Update()
        {
            if (raiseTime <= Time.time)
            {
                raiseTime = null;
                onLongPointerDown?.OnNext(default);
            }
        }
    }
}
