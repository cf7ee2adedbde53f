/*
 * Button that advertises another application. On creation it takes one application record from the
 * applications controller, shows its name, and loads its icon from Resources using the bundle
 * string as the path. A click hands the id and bundle to Platform.Media.OpenApplication.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Telretor.Entities;
using Text = Telretor.Entities.Text;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Misc
{
    public class DisplayApplication : Button
    {
        [Header("DisplayApplication references")]
        public Controller controller;

        public Node icon;
        public Text text;

        /// <summary>
        /// Copied from the record in OnCreate and reused by the click.
        /// </summary>
        protected string id;
        protected string applicationName;
        protected string bundle;

        protected override void OnCreate()
        {
            base.OnCreate();

            ControllerApplications.Structure.Application application = controller.controllers.applications.GetApplication();

            id = application.id;
            applicationName = application.name;
            bundle = application.bundle;

            text.SetData(applicationName);
            // Resources.Load returns null when nothing exists at that path, and the as cast also
            // yields null for a non-sprite asset; in either case ChangeSprite receives null.
            icon.ChangeSprite(Resources.Load(bundle, typeof(Sprite)) as Sprite);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            Platform.Media.OpenApplication(id, bundle);
        }
    }
}
