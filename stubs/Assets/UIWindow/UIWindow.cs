// Stand-in for the UIWindow asset's window: a window is its GameObject, open while active.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UIWindow : MonoBehaviour
    {
        public enum EscapeKeyAction
        {
            None,
            Hide,
            HideIfFocused,
            Toggle
        }

        static readonly List<UIWindow> windows = new List<UIWindow>();
        static UIWindow focused;

        public EscapeKeyAction escapeKeyAction = EscapeKeyAction.Hide;

        public bool IsOpen
        {
            get { return gameObject.activeInHierarchy; }
        }

        /// <summary>The window opened last holds the focus while it stays open.</summary>
        public bool IsFocused
        {
            get { return focused == this && IsOpen; }
        }

        /// <summary>The windows that have been open at least once and still exist.</summary>
        public static List<UIWindow> GetWindows()
        {
            windows.RemoveAll(w => w == null);
            return new List<UIWindow>(windows);
        }

        void Awake()
        {
            windows.Add(this);
        }

        void OnEnable()
        {
            focused = this;
        }

        void OnDestroy()
        {
            windows.Remove(this);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
