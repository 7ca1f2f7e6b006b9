/*
 * Flips a login card on a double click. Two mouse presses less than 0.2 s apart rotate
 * TargetObject edge-on and swap which of InputObject and SpaceObject is shown. The card then
 * finishes turning to its other face.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UnityEngine.UI;

public class LoginMgr : MonoBehaviour {
    public GameObject TargetObject;
	public GameObject InputObject;
	public GameObject SpaceObject;
	private bool openFlag=false;
	private float t1;
	
	float t2; 
	
	void Start () {
		SpaceObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			t2 = Time.realtimeSinceStartup;   
			// t1 is updated on every press, so three quick presses count as two double clicks.
			if(t2-t1 < 0.2){
				if(!openFlag){
					   TargetObject.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0f,90f,0f),1f).SetEase(Ease.InQuad).OnComplete(()=>{
						    InputObject.SetActive(false);
						    SpaceObject.SetActive(true);
						   TargetObject.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0f,180f,0f),1f).SetEase(Ease.OutQuad).OnComplete(()=>{
							   // openFlag changes only after both tween halves finish; it decides
							   // whether the next flip turns to 180 or back to 0.
							   openFlag = true;
						   });
						});
					
				}else{
					   TargetObject.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0f,90f,0f),1f).SetEase(Ease.InQuad).OnComplete(()=>{
						    InputObject.SetActive(true);
						    SpaceObject.SetActive(false);
						   TargetObject.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0f,0f,0f),1f).SetEase(Ease.OutQuad).OnComplete(()=>{
							   openFlag = false;
						   });
						});
				}
			}
			t1 = t2;
		}
	}
}
