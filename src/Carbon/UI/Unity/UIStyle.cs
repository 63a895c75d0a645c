/*
 * A component that carries a preview sprite for a UI style, requires an Animator on the same
 * object, and lists the eight state names a style covers.
 */
using Carbon.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity {
    [RequireComponent(typeof(Animator))]
    public class UIStyle : MonoBehaviour {
        [SerializeField]
        Sprite               m_Preview;

        public Sprite Preview {
            get { return m_Preview; }
        }

        /// <summary>
        /// The first four entries are plain states and each Selected variant sits four places
        /// later; Up is at 0 and SelectedUp at 4.
        /// </summary>
        public static readonly string[] kStyleNames = {
            "Up",
            "Over",
            "Down",
            "Disabled",
            "SelectedUp",
            "SelectedOver",
            "SelectedDown",
            "SelectedDisabled"
        };
    }
}
