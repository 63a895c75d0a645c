/*
 * Empty UIStyle subclasses that give button, text input, list item and label styles their own
 * component types.
 */
namespace Carbon.UI.Unity {
    using UnityEngine;
    using UnityEngine.UI;

    public class UIButtonStyle: UIStyle {

    }

    public class UITextInputStyle: UIStyle {

    }

    [RequireComponent(typeof(Animator))]
    public class UIListItemStyle: UIStyle {

    }

    public class UILabelStyle : UIStyle {

    }
}
