using Assets.Comm.Scripts;
using Assets.Scripts.Interface;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// The sunroom's windows storage: UpdateWindow asks for the design to be entered there, which
    /// the next save does (Cmd_DrawAny_Save files its export name under its frame count).
    /// </summary>
    public class WindowService : IWindowService
    {
        public void UpdateWindow()
        {
            SunHouseHelper.IsAddToWindowsStorage = true;
        }
    }
}
