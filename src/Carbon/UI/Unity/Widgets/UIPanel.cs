/*
 * Panel widget whose Alpha drives a lazily fetched CanvasGroup; it keeps the InputService passed
 * to Bind until Unbind clears it.
 */
using Carbon.Core;
using Carbon.Core.Services;
using Carbon.Core.Unity;
using Carbon.Presentation.Unity;
using UnityEngine;

namespace Carbon.UI.Unity
{
    public class UIPanel : UIWidgetComponent, IUse<InputService>
    {
        public CanvasGroup CanvasGroup => mCanvasGroup ?? (mCanvasGroup = GetComponent<CanvasGroup>());

        [DataBindable]
        public float Alpha
        {
            get => CanvasGroup.alpha;
            set
            {
                // An alpha of zero or below also stops the panel from blocking raycasts, so a
                // hidden panel lets clicks through.
                CanvasGroup.alpha = value;
                CanvasGroup.blocksRaycasts = value > 0;
            }
        }

        protected InputService mInputService;
        protected CanvasGroup mCanvasGroup;

        void IUse<InputService>.Bind(InputService service)
            => mInputService = service;

        void IUse<InputService>.Unbind(InputService service)
            => mInputService = null;
    }
}
