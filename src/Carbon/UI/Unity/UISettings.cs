/*
 * Project-wide UI defaults kept in a ScriptableObject asset that is loaded from Resources at a
 * fixed path the first time Instance is read. Every static accessor goes through Instance, so
 * reading any default triggers the load. If the asset cannot be loaded, Instance stays null and
 * the accessors throw NullReferenceException.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity {
    public class UISettings : ScriptableObject {
        [SerializeField]
        TMPro.TMP_FontAsset            m_DefaultFontAsset;
        [SerializeField]
        RuntimeAnimatorController      m_DefaultController;
        [SerializeField]
        Texture                        m_DefaultIcon;
        [SerializeField]
        string                         m_DefaultDataRoot;
        [SerializeField]
        string                         m_StyleFolder;

        private static UISettings sInstance;
        public static UISettings Instance {
            get {
                // Unity's overloaded null test is also true for a destroyed asset, so in that case
                // the asset is loaded again here.
                if (sInstance == null)
                    sInstance = Resources.Load("Carbon/UI/UI Settings") as UISettings;
                return sInstance;
            }
        }

        public static TMPro.TMP_FontAsset DefaultFontAsset {
            get { return Instance.m_DefaultFontAsset; }
        }

        public static RuntimeAnimatorController DefaultController {
            get { return Instance.m_DefaultController; }
        }

        public static Texture DefaultIcon {
            get { return Instance.m_DefaultIcon; }
        }

        public static string DefaultDataRoot {
            get { return Instance.m_DefaultDataRoot; }
        }

        public static string StyleFolder {
            get { return Instance.m_StyleFolder; }
        }
    }
}
