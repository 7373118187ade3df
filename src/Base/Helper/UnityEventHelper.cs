using UnityEngine.Events;

// In the root namespace, which encloses every caller: some of them (NotificationController,
// ResultPanelUi) import Melvania.Base.Structure but not Melvania.Base.Helper.
namespace Melvania
{
    public static class UnityEventHelper
    {
        /// <summary>
        /// Leaves the given call as the event's only listener, so setting up a panel again does not
        /// stack handlers.
        /// </summary>
        public static void AddOnlyListener(this UnityEvent ev, UnityAction call)
        {
            ev.RemoveAllListeners();
            ev.AddListener(call);
        }
    }
}
