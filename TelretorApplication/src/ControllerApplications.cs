/*
 * Loads a list of applications from the "structure.applications" JSON entry when the entity
 * starts, and returns a randomly chosen entry on request.
 */
using System;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application {
    public class ControllerApplications : Entity {
        protected Structure structure;

        protected override void OnStart() {
            base.OnStart();
            structure = Json.Get<Structure>("structure.applications");
        }

        /// <summary>
        /// Depends on OnStart having filled structure; the index is drawn from 0 to Length - 1.
        /// </summary>
        public virtual Structure.Application GetApplication() {
            return structure.applications[Math.Random(0, structure.applications.Length - 1)];
        }

        [Serializable]
        public class Structure {
            public Application[] applications;

            [Serializable]
            public class Application {
                public string id;
                public string name;
                public string bundle;
            }
        }
    }
}
