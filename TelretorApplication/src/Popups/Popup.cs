/*
 * Base for this app's popups: it adds the shared Controller reference and overrides both custom
 * show and hide hooks to return false.
 */
using UnityEngine;
namespace Telretor.Application.Popups
{
    public class Popup : Telretor.Popups.Popup
    {
        #region SECTIONS
        [Header("Popup references")]
        public Controller controller;
        #endregion
        #region ENGINE
        public override bool CustomShow()
        {
            return false;
        }
        public override bool CustomHide()
        {
            return false;
        }
        #endregion
    }
}
