/*
 * When Escape is released, hides each open window set to Hide or Toggle, and each HideIfFocused
 * window that has focus. Only if no window was hidden does it open the closed Toggle windows. One
 * press therefore either closes windows or opens them, never both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class UIWindowManager : MonoBehaviour
    {
        protected virtual void Update()
        {
            // handle escape key
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Stays true until some window is hidden; the show pass below runs only while it
                // is still true.
                bool escapeKeyHandled = true;
                List<UIWindow> windowList = UIWindow.GetWindows();
                foreach (UIWindow window in windowList)
                {
                    if (window.IsOpen && (window.escapeKeyAction == UIWindow.EscapeKeyAction.Hide || window.escapeKeyAction == UIWindow.EscapeKeyAction.HideIfFocused || window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle))
                    {
                        // A HideIfFocused window without focus stays open and does not count as
                        // handling the key.
                        if (window.escapeKeyAction == UIWindow.EscapeKeyAction.HideIfFocused && !window.IsFocused)
                            continue;

                        window.Hide();
                        escapeKeyHandled = false;
                    }
                }

                if (escapeKeyHandled)
                {
                    // special handling for "show on escape" windows:
                    // - escape key closes open windows
                    // - if no window was closed, escape shows the toggle windows
                    foreach (UIWindow window in windowList)
                        if (window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle && !window.IsOpen)
                            window.Show();
                }
            }
        }
    }
}
