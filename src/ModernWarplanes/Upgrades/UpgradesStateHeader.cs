/*
 * Shows the item level and a caption chosen by UpgradesController state. Waiting and Upgrading put
 * level + 1 into their localized template, so level 3 shows "to level 4". Completed uses fixed
 * text, and any other state leaves the caption unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;


namespace ModernWarplanes.Upgrades
{
    public class UpgradesStateHeader : MonoBehaviour
    {
        [SerializeField]
        private Text _currentLevel;

        [SerializeField]
        private Text _caption;

        public void Initialize(string name, int level)
        {
            _currentLevel.text = level.ToString();
            if(UpgradesController.instance.state == UpgradesController.State.Waiting)
            {
                _caption.text = name + ": " + string.Format(ScriptLocalization.Get("upgrade_to_level"), level + 1);

            }
            else if(UpgradesController.instance.state == UpgradesController.State.Upgrading)
            {
                _caption.text = name + ": " + string.Format(ScriptLocalization.Get("upgrading_to_level"), level + 1);

            }
            else if (UpgradesController.instance.state == UpgradesController.State.Completed)
            {
                _caption.text = name + ": " + ScriptLocalization.Get("has_been_upgraded");
            }
        }
    }
}
