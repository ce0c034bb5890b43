/*
 * On any collider entering this trigger, assigns newMaterial to every renderer in targetRenderers
 * and logs once per renderer, whatever collider entered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex
{
    public class MaterialChangeOnTrigger : MonoBehaviour
    {
        public List<Renderer> targetRenderers = new List<Renderer>();
        public Material newMaterial;

        private void OnTriggerEnter(Collider other)
        {
            foreach (Renderer r in targetRenderers)
            {
                r.material = newMaterial;
                Debug.Log("Set materiaaal;");
            }
        }
    }
}
