using System;
using System.Collections.Generic;

/// <summary>A saved account slot's file: the account's user info and its own save values.</summary>
[Serializable]
public class SaveObject_ACv3
{
    [Serializable]
    public class UserInfo
    {
        public string name;
        public int level;
        /// <summary>A LOGIN_TYPE value.</summary>
        public int loginType;
        public bool isDemo;
        public string pid;
        public string accountId;
    }

    public UserInfo userinfo = new UserInfo();
    public Dictionary<string, object> individual_save = new Dictionary<string, object>();
}
