/*
 * Declares one method through which a component receives start, end and maximum values, a percent
 * and a direction to display.
 */
using Carbon.Attributes;
using Carbon.Core;
using TMPro;

using Name = Carbon.Core.Name;
using Carbon.Core.Unity;

namespace Carbon.UI.Unity {
    public interface IUIIncrementalComponent {
        void SetIncrementalOutput(float starting, float ending, float maxValue, float percent, bool increasing);
    }
}
