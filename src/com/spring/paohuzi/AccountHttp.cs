/*
 * Client for an account web service: each public method starts a coroutine that posts a WWWForm to
 * the base url plus a page name, waits for the reply and hands the result to a callback. Most
 * requests read ReturnCode from the JSON reply and pass it on, using -100 when the request itself
 * failed. Login and registration instead pass the token Id on code 0 and send other codes to
 * doError, while the version query reads a separate file. Because the work runs as coroutines,
 * callbacks arrive on a later frame and the GameObject must be active.
 */
using UnityEngine;
using System.Collections;
using garnotix.units;
using SimpleJson;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
namespace com.spring.paohuzi
{
    public class AccountHttp : MonoBehaviour
    {
        /// <summary>
        /// Page names such as SignIn.aspx are appended directly, so the base must keep its trailing
        /// slash.
        /// </summary>
        protected string url = "https://login.cardhall.example/";
        /// <summary>
        /// Third-party login: type picks the appid sent with appkey, and openId and openKey go up
        /// as openid and openkey. doLogin gets the token Id, and doError gets the code and the
        /// reply.
        /// </summary>
        public void login(AccountType type, string appkey, string openId, string openKey, Action<string> doLogin, Action<int, JsonObject> doError = null)
        {
            // Each call starts its own coroutine, so several requests can be in flight at once,
            // each with its own callbacks.
            StartCoroutine(_login(type, appkey, openId, openKey, doLogin, doError));
        }
        /// <summary>
        /// AccountType.Spring falls to the default branch of _login, so no appid or appkey is sent,
        /// and the name and password travel as openid and openkey.
        /// </summary>
        public void loginSping(string name, string psw, Action<string> doLogin, Action<int, JsonObject> doError = null)
        {
            StartCoroutine(_login(AccountType.Spring, null, name, psw, doLogin, doError));
        }
        /// <summary>
        /// Question and answer are passed as null, so _regist leaves those fields out of the form.
        /// </summary>
        public void regist(string name, string psw, string email, Action<string> doRegist, Action<int, JsonObject> doError = null)
        {
            StartCoroutine(_regist(name, psw, email, null, null, doRegist, doError));
        }
        /// <summary>
        /// The callback gets true only for ReturnCode 0. A failed request also reports false,
        /// because the code starts at -100.
        /// </summary>
        public void checkAccount(string name, Action<bool> doCheck)
        {
            StartCoroutine(_checkAccount(name, doCheck));
        }
        /// <summary>
        /// The channel key is built by concatenation, so ChannelId 3 looks up the entry Channe3 in
        /// the version file.
        /// </summary>
        public void getVersionInformation(byte ChannelId, Action<ArrayList> doVersion = null)
        {
            StartCoroutine(_getVersionInformation("Channe"+ChannelId, doVersion));
        }
        public void changePassword(string username, string password, string newPassword, Action<int> doChange)
        {
            StartCoroutine(_changePassword((username), (password), (newPassword), doChange));
        }
        /// <summary>
        /// Argument order differs from restMail: here the code comes before the new password, and
        /// there it comes after.
        /// </summary>
        public void restPhone(string username, string phone, string returnCode, string newpwd, Action<int> doChange)
        {
            StartCoroutine(_restPhone((username), (phone), (returnCode), (newpwd), doChange));
        }
        public void restMail(string username, string mail, string newpwd, string returnCode, Action<int> doChange)
        {
            StartCoroutine(_restMail((username), (mail), (newpwd), (returnCode), doChange));
        }

        //绑定短信验证
	    public void bindPhone(string username, string pwd, string phone, string returnCode, Action<int> doBind)
        {
            StartCoroutine(_bindPhone(username, pwd, phone, returnCode, doBind));
        }
        //绑定机器码
        public void bindDevice(string username, string pwd, string device, Action<int> doChange)
        {
            StartCoroutine(_bindDevice(username, pwd, device, doChange));
        }
        public void restDevice(string username, string npwd, string device, Action<int> doChange)
        {
            // restDevice and removeDevice post the same three fields, including npwd under
            // Password, and differ only in page name.
            StartCoroutine(_restDevice(username, npwd, device, doChange));
        }
        public void removeDevice(string username, string npwd, string device, Action<int> doChange)
        {
            StartCoroutine(_removeDevice(username, npwd, device, doChange));
        }
        //绑定邮件验证
	    public void bindMail(string username, string mail, string pwd, string returnCode, Action<int> doBind)
        {
            // Parameter order differs from bindPhone: here the mail address comes before the
            // password.
            StartCoroutine(_bindMail(username, mail, pwd, returnCode, doBind));
        }

        //发帖
        public void sendForum(string username, string password, string subject, string message, Action<int> doForum)
        {
            // Both forum calls use the fixed server id 15.
            StartCoroutine(_sendForum("15",username, password,subject,message, doForum));

        }
        //查看帖子
        public void getForum(string username, Action<string> doChang)
        {
            // The callback gets the raw reply text, or the string -100 when the request fails.
            StartCoroutine(_getForum("15",username, doChang));
            
        }
        /// <summary>
        /// Shared pattern for the code-returning calls below: code becomes -100 on a transport
        /// error and the parsed ReturnCode otherwise, and the callback runs in both cases when it
        /// is not null. A reply that is not a JSON object carrying ReturnCode throws during
        /// parsing, which ends the coroutine without any callback.
        /// </summary>
        IEnumerator _sendForum(string serverId,string username, string password, string subject, string message, System.Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("ServerId", serverId);
            form.AddField("Username", username);
            form.AddField("Password", (password));
            form.AddField("Subject", subject);
            form.AddField("Message", message);
            WWW www = new WWW((url + "NewThread.aspx"), form);
            LogManager.debug((url + "NewThread.aspx"));
            // Yielding the WWW suspends the coroutine until the download completes or fails.
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("发帖错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("发帖返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                // Convert.ToInt32 accepts the number whichever numeric type the parser produced,
                // such as long or double.
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange(code);
            }
        }
        /// <summary>
        /// Unlike the other calls, the reply is not parsed, so the caller must interpret the reply
        /// text itself.
        /// </summary>
        IEnumerator _getForum(string serverId,string username, System.Action<string> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("ServerId", serverId);
            form.AddField("Username", username);
            WWW www = new WWW((url + "MyThread.aspx"), form);
            yield return www;
                if (www.error != null)
                {
                    LogManager.fail("获取回帖错误:", www.error);
                    // The -100 marker is passed as text here because this callback takes a string.
                    if (doChange != null)
                        doChange("-100");
                }
                else
                {
                    LogManager.debug("取回帖返回", www.text);
                    if (doChange != null) {
                        doChange(www.text);
                    }
                }
        }
        /// <summary>
        /// Result codes follow the same rule as _sendForum: -100 for a failed request, otherwise
        /// the server's ReturnCode.
        /// </summary>
        IEnumerator _bindDevice(string username, string password, string deviceUniqueIdentifier, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (password));
            form.AddField("DeviceUniqueIdentifier", deviceUniqueIdentifier);
            WWW www = new WWW((url + "AddDevice.aspx"), form);
            LogManager.debug((url + "AddDevice.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("绑定机器码错误", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("绑定机器码返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange.Invoke(code);
            }
        }

        IEnumerator _restDevice(string username, string npwd, string deviceUniqueIdentifier, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (npwd));
            form.AddField("DeviceUniqueIdentifier", deviceUniqueIdentifier);
            WWW www = new WWW((url + "RestDevice.aspx"), form);
            LogManager.debug((url + "RestDevice.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("通过机器码重置密码错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("通过机器码重置密码返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange.Invoke(code);
            }
        }

        IEnumerator _removeDevice(string username, string npwd, string deviceUniqueIdentifier, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (npwd));
            form.AddField("DeviceUniqueIdentifier", deviceUniqueIdentifier);
            WWW www = new WWW((url + "DelDevice.aspx"), form);
            LogManager.debug((url + "DelDevice.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("解除机器错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("解除机器返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange.Invoke(code);
            }
        }

        /// <summary>
        /// The old and new passwords go in separate fields, Password and NewPassword. The callback
        /// receives ReturnCode or -100.
        /// </summary>
        IEnumerator _changePassword(string username, string password, string newPassword, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (password));
            form.AddField("NewPassword", (newPassword));
            WWW www = new WWW((url + "ChangePassword.aspx"), form);
            LogManager.debug((url + "ChangePassword.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("修改密码错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("修改密码返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange.Invoke(code);
            }
        }
        /// <summary>
        /// The new password is sent as Password, not NewPassword as in _changePassword, together
        /// with Phone and returnCode as Code.
        /// </summary>
        IEnumerator _restPhone(string username, string phone, string returnCode, string newpwd, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Phone", phone);
            form.AddField("Code", returnCode);
            form.AddField("Password", (newpwd));
            WWW www = new WWW((url + "RestPhone.aspx"), form);
            LogManager.debug((url + "RestPhone.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("通过手机验证码重置密码错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("通过手机验证码重置密码返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange.Invoke(code);
            }
        }

        /// <summary>
        /// Same fields as _restPhone, with Email in place of Phone.
        /// </summary>
        IEnumerator _restMail(string username, string mail, string newpwd, string returnCode, Action<int> doChange)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Email", mail);
            form.AddField("Code", returnCode);
            form.AddField("Password", (newpwd));
            WWW www = new WWW((url + "RestEmail.aspx"), form);
            LogManager.debug((url + "RestEmail.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("通过邮箱验证重置密码错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("通过邮箱验证重置密码返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doChange != null)
            {
                doChange(code);
            }
        }

        /// <summary>
        /// Sends the current password as Password along with Phone and returnCode as Code. The
        /// result follows the _sendForum rule.
        /// </summary>
        IEnumerator _bindPhone(string username, string pwd, string phone, string returnCode, Action<int> doBind)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (pwd));
            form.AddField("Phone", phone);
            form.AddField("Code", returnCode);
            WWW www = new WWW((url + "AddPhone.aspx"), form);
            LogManager.debug((url + "AddPhone.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("绑定手机号错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("绑定手机号返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doBind != null)
            {
                doBind.Invoke(code);
            }
        }
        IEnumerator _bindMail(string username, string mail, string pwd, string returnCode, Action<int> doBind)
        {
            WWWForm form = new WWWForm();
            form.AddField("Username", username);
            form.AddField("Password", (pwd));
            form.AddField("Email", mail);
            form.AddField("Code", returnCode);
            WWW www = new WWW((url + "AddEmail.aspx"), form);
            LogManager.debug((url + "AddEmail.aspx"));
            yield return www;
            int code = 0;
            if (www.error != null)
            {
                LogManager.fail("添加与验证邮箱错误:", www.error);
                code = -100;
            }
            else
            {
                LogManager.debug("添加与验证邮箱返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doBind != null)
            {
                doBind.Invoke(code);
            }
        }
        /// <summary>
        /// Reads a fixed version file instead of the account service. Its top-level object is keyed
        /// by channel, and each entry is turned back into text with ToString and parsed again.
        /// versionCode, url and forcedCode are returned as strings in that order. On a failed
        /// download the callback gets null; a missing channel key throws instead.
        /// </summary>
        IEnumerator _getVersionInformation(string channe, Action<ArrayList> doVersion)
        {
            WWW www = new WWW("https://files.cardhall.example/d/ver.ini");
            yield return www;
            if (www.error == null)
            {
                 Debug.Log(www.text);
                 JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                 JsonObject jd = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(ajaxData[channe].ToString());
                 string VersionCode = jd["versionCode"].ToString();
                 // This local url shadows the base address field and holds the entry's own url
                 // value.
                 string url = jd["url"].ToString();
                 string forcedCode = jd["forcedCode"].ToString();
                 ArrayList list = new ArrayList();
                 list.Add(VersionCode);
                 list.Add(url);
                 list.Add(forcedCode);
                 if (doVersion != null)
                 {
                     doVersion(list);
                 }
            }
            else
            {
                if (doVersion!=null) {
                    doVersion(null);
                }
            }
        }
        /// <summary>
        /// This page takes a lowercase username field, as SignUp does, unlike the capitalised
        /// Username used by the other pages.
        /// </summary>
        IEnumerator _checkAccount(string name, Action<bool> doCheck)
        {
            WWWForm form = new WWWForm();
            form.AddField("username", name);
            WWW www = new WWW(url + "CheckUserName.aspx", form);
            yield return www;
            int code = -100;
            if (www.error != null)
            {
                LogManager.fail("检测用户名错误:", www.error);
            }
            else
            {
                LogManager.debug("检测用户名返回", name, www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                code = Convert.ToInt32(ajaxData["ReturnCode"]);
            }
            if (doCheck != null)
            {
                doCheck(code == 0);
            }
        }
        /// <summary>
        /// Optional fields are added only when non-empty, so null and empty strings both leave them
        /// out. On ReturnCode 0 the reply's Token object supplies Id as the token string. Any other
        /// code goes to doError with the whole reply, and a failed request gives doError -100 with
        /// null data.
        /// </summary>
        IEnumerator _regist(string name, string psw, string email, string question, string answer, Action<string> doRegist, Action<int, JsonObject> doError = null)
        {
            WWWForm form = new WWWForm();
            form.AddField("username", name);
            form.AddField("password", (psw));
            if (!string.IsNullOrEmpty(email))
            {
                form.AddField("email", email);
            }
            if (!string.IsNullOrEmpty(question))
            {
                form.AddField("passwordquestion", question);
            }
            if (!string.IsNullOrEmpty(answer))
            {
                form.AddField("passwordanswer", answer);
            }
            WWW www = new WWW(url + "SignUp.aspx", form);
            yield return www;
            if (www.error != null)
            {
                LogManager.fail("注册错误:", www.error);
                if (doError != null)
                {
                    doError(-100, null);
                }
            }
            else
            {
                LogManager.debug("注册返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                var code = Convert.ToInt32(ajaxData["ReturnCode"]);
                if (code == 0)
                {
                    // ajaxData is reused for the nested Token object, since the full reply is no
                    // longer needed on this path.
                    ajaxData = (JsonObject)ajaxData["Token"];
                    string token = ajaxData["Id"].ToString();
                    if (doRegist != null)
                    {
                        doRegist(token);
                    }
                }
                else if (doError != null)
                {
                    doError(code, ajaxData);
                }
            }
        }
        /// <summary>
        /// appid is 2 for QQ, 3 for Sina, 4 for Qihoo and 5 for UC, each sent with appkey. Any
        /// other type, including Spring, sends neither field.
        /// </summary>
        IEnumerator _login(AccountType type, string appkey, string openId, string openKey, Action<string> doLogin, Action<int, JsonObject> doError = null)
        { 
            WWWForm form= new WWWForm();
            switch (type)
            {
                case AccountType.QQ:
                    form.AddField("appid", 2);
                    form.AddField("appkey", appkey);
                    break;
                case AccountType.Sina:
                    form.AddField("appid", 3);
                    form.AddField("appkey", appkey);
                    break;
                case AccountType.Qihoo:
                    form.AddField("appid", 4);
                    form.AddField("appkey", appkey);
                    break;
                case AccountType.UC:
                    form.AddField("appid", 5);
                    form.AddField("appkey", appkey);
                    break;
                default:
                    break;

            }
            form.AddField("openid", openId);
            form.AddField("openkey", openKey);
            // The query string is only written to the log; the request itself posts the form.
            LogManager.debug(url+"SignIn.aspx?openid="+openId);
            WWW www = new WWW(url + "SignIn.aspx", form);
            yield return www;
            if (www.error != null)
            {
                LogManager.fail("登录错误:", www.error);
                if (doError != null)
                {
                    doError(-100,null);
                }
            }
            else
            {
                LogManager.debug("登录返回", www.text);
                JsonObject ajaxData = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.text);
                var code = Convert.ToInt32(ajaxData["ReturnCode"]);
                // Success and failure follow _regist: the token Id on code 0, otherwise doError
                // with the code and reply.
                if (code == 0)
                {
                    ajaxData = (JsonObject)ajaxData["Token"];
                    string token = ajaxData["Id"].ToString();
                    if (doLogin != null)
                    {
                        doLogin(token);
                    }
                }
                else if (doError != null)
                {
                    doError(code, ajaxData);
                }
            }
        }
    }
}
