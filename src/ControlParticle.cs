/*
 * Forces the renderer's shared material onto a fixed render queue, either every frame or, with
 * runOnlyOnce set while playing, just once.
 */
using UnityEngine;

    public class ControlParticle : MonoBehaviour
    {

        public bool runOnlyOnce;
        private Renderer re;
        public int renderQueue = 30000;
        void Start()
        {
            re = GetComponent<Renderer>();
            // Start calls Update directly so the queue is set before the first rendered frame.
            Update();
        }
        void Update()
        {
            if (re != null && re.sharedMaterial != null)
            {
                // Changing sharedMaterial affects every renderer that uses the same material.
                re.sharedMaterial.renderQueue = renderQueue;
            }
            if (runOnlyOnce && Application.isPlaying)
            {
                this.enabled = false;
            }
        }

    }
