using UnityEngine;

    public class GameObjectHelper : MonoBehaviour
    {
        private bool isTimeOutHide;
        private float AllTimeOut;
        private bool TimeOutDestory;


        private GameObject go1;
        void Start()
        {	

        }

        // Update is called once per frame
        void Update()
        {
            if (isTimeOutHide)
            {
                AllTimeOut -= Time.deltaTime;
                if (AllTimeOut <= 0)
                {
                    isTimeOutHide = false;
                    AllTimeOut = 0;
                    if (!TimeOutDestory)
                    {
                        HideMe();
                    }
                    else
                    {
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
        public void SetTimeOutHide(float time, bool destory = false)
        {
            isTimeOutHide = true;
            AllTimeOut = time;
            TimeOutDestory = destory;
        }
    }
