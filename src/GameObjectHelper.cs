/*
 * Shows, hides or destroys its own GameObject, immediately or after a delay. SetTimeOutHide arms a
 * countdown that Update lowers by frame time. At zero the object is hidden, or, when destroy was
 * requested, destroyed; an object named Paomadeng is only deactivated instead. Unity does not call
 * Update on inactive objects, so the countdown pauses while the object is hidden.
 */
using UnityEngine;

    public class GameObjectHelper : MonoBehaviour
    {
        private bool isTimeOutHide;
        private float timeOut;
        private bool timeOutDestroy;


        private GameObject go1;
        void Start()
        {	

        }

        // Update is called once per frame
        void Update()
        {
            if (isTimeOutHide)
            {
                timeOut -= Time.deltaTime;
                if (timeOut <= 0)
                {
                    isTimeOutHide = false;
                    timeOut = 0;
                    if (!timeOutDestroy)
                    {
                        HideMe();
                    }
                    else
                    {
                        // An object with this exact name is deactivated instead of destroyed, so
                        // it can be shown again.
                        if (this.gameObject.name == "Paomadeng")
                        {
                            this.gameObject.SetActive(false);
                        }
                        else
                        {
                            Destroy(this.gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示该对象
        /// </summary>
        public void ShowMe()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 销毁对象自己
        /// </summary>
        public void DestoryMySelf()
        {
            // Deactivating first makes the object disappear at once, because Destroy only takes
            // effect at the end of the frame.
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 隐藏对象
        /// </summary>
        public void HideMe()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 若干时间后隐藏
        /// </summary>
        /// <param name="time">时间</param>
        public void SetTimeOutHide(float time, bool destroy = false)
        {
            // Calling again restarts the countdown with the new time and mode.
            isTimeOutHide = true;
            timeOut = time;
            timeOutDestroy = destroy;
        }
    }
