/*
 * Base manager with three empty virtual hooks: initialise, prepare for activation, and activate a
 * named experiment variant. Derived classes supply the behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Voodoo.Sauce.Internal;

namespace Template
{
    public class VoodooExperimentManager : DallaVo.Manager
    {
        public virtual void Initialise()
        {

        }

        protected virtual void PrepareForActivate()
        {

        }

        protected virtual void ActivateExperimentVariant(string experiment, string variant)
        {

        }


    }
}
