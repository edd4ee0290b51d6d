using UnityEngine;

    /// <summary>
    /// Component with no state; its only method has an empty body.
    /// </summary>
    public class ChooiseService : MonoBehaviour
    {
        // Use this for initialization
        void start()
        {

        }

    }
