// The host's small builders for scene and prefab objects.
using UnityEngine;
using UnityEngine.UI;

namespace KingdomHost
{
    /// <summary>
    /// Small factories the scene builders share: each makes a named GameObject, usually under a
    /// parent, adds one UI, camera or collider component and returns it. Opens and Closes pair a
    /// menu's visibility with GameController's input menu mode, so a menu wired through both
    /// switches that mode on when it opens and off when it closes. Label ties a Text to a language
    /// id, and Button uses Label for its optional caption.
    /// </summary>
    public static class Make
    {
        /// <summary>
        /// The object is parented first and then given a world position, so position is in world
        /// space whatever the parent; the default puts it at the origin.
        /// </summary>
        public static GameObject Object(string name, Transform parent, Vector3 position = default(Vector3))
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.position = position;
            return go;
        }

        /// <summary>The main camera: high over the village, looking down at 60 degrees, as the scene had it.</summary>
        public static Camera Camera(Transform parent)
        {
            GameObject go = Object("Main Camera", parent);
            go.tag = "MainCamera";
            Camera cam = go.AddComponent<Camera>();
            // Only a camera without a parent gets the fixed pose; with a parent, the caller places
            // it.
            if (parent == null)
            {
                go.transform.position = new Vector3(0, 40, -25);
                go.transform.rotation = Quaternion.Euler(60, 0, 0);
            }
            return cam;
        }

        public static Canvas Canvas(Transform parent = null)
        {
            // The RectTransform is given at creation, so the Canvas has it from the start.
            GameObject go = new GameObject("Canvas", typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go.AddComponent<Canvas>();
        }

        public static GameObject Panel(string name, Transform parent, bool active)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            // The panel is parented first and then set active or inactive, as active says.
            go.SetActive(active);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Text t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A text the language manager fills from its id.</summary>
        public static Text Label(string name, Transform parent, Text_Enums id)
        {
            Text t = Text(name, parent);
            // The text starts empty; LanguageApply carries the id the text is filled from.
            t.gameObject.AddComponent<LanguageApply>().ID_Text = id;
            return t;
        }

        /// <summary>
        /// With label null, the button has no caption child; the Image added here becomes its
        /// target graphic.
        /// </summary>
        public static Button Button(string name, Transform parent, Text_Enums? label = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Button b = go.AddComponent<Button>();
            b.image = go.AddComponent<Image>();
            if (label.HasValue)
            {
                Label("Text", go.transform, label.Value);
            }
            return b;
        }

        /// <summary>The button opens the menu, which holds the game in menu mode, as the scene's buttons did.</summary>
        public static void Opens(Button button, GameObject menu)
        {
            // GameController.Instance is read on each click, not when the listener is added, so a
            // builder may wire buttons before the controller is set.
            button.onClick.AddListener(() =>
            {
                menu.SetActive(true);
                GameController.Instance.inputControl.ActivateMenu(true);
            });
        }

        /// <summary>A button in the menu that hides it and gives the game back.</summary>
        public static Button Closes(string name, GameObject menu, Text_Enums? label = null)
        {
            // The close button is made inside the menu, so it hides with it.
            Button close = Button(name, menu.transform, label);
            close.onClick.AddListener(() =>
            {
                menu.SetActive(false);
                GameController.Instance.inputControl.ActivateMenu(false);
            });
            return close;
        }

        public static Toggle Toggle(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<Toggle>();
        }

        public static T With<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            // Returns the component already on go when there is one; otherwise it adds one.
            return c != null ? c : go.AddComponent<T>();
        }

        public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
        {
            // Adds a new BoxCollider each call, even when go already has one.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = center;
            return box;
        }
    }
}
