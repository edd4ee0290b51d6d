/*
 * Holds the string command codes that tag each request or message type. They cover the heartbeat,
 * login, registration, password change, verification codes, user info, company code, question
 * banks and questions, answer results, rankings, stock info and task issuing.
 */
using UnityEngine;

    /// <summary>
    /// The fields are static but not readonly, so any code can reassign a code at runtime.
    /// </summary>
    public class CmdType
    {
        //心跳
        public static string Heart = "1";
        //登录请求
        public static string VerifyLog = "20000";
        //注册请求
        public static string RegisterLog = "20001";
        //修改密码请求
        public static string PassWord_Log = "20002";
        //请求验证码
        public static string GetVerifyCode = "20003";
        //发送用户资料
        public static string SendUserInfo = "20004";
        //发送公司码
        public static string SendCommpanyCode = "20005";
        //获取题库
        public static string GetQuestionBank = "20006";
        //获取题目
        public static string GetQuestions = "20007";
        //发送答题结果
        public static string SendAnswerResult = "20008";
        //获取排名
        public static string GetRankingData = "20009";
        //获取股票信息
        public static string GetStockInfo = "20010";
        //下发任务
        public static string IssueTask = "20011";
    }
