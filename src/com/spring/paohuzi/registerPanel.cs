/*
 * Runs a registration form: when the name or password field loses focus, Update validates it and
 * shows a mark sprite on success. submit advances one stage per call: name, then password, then
 * the regist request with a wait panel shown. On success it stores the credentials if saving is
 * on, starts periodic Photon client updates and connects to the address shown in ipInput using the
 * returned token. On error the form resets, and Init clears fields and flags on enable and
 * disable.
 */
using UnityEngine;
using SimpleJson;

using garnotix.units;

namespace com.spring.paohuzi
{
	public class registerPanel : AccountHttp 
	{
		public UIInput userName;
		public UIInput passWord;
		public GameObject waitPanel;
		public GameObject spriteName;
		public GameObject spritePass;

		string userNameStr = string.Empty;
		string passWordStr = string.Empty;

        bool isPwd = false;
        bool isName = false;

        bool isSelectedName = false;
        bool isSelectedPasswrod = false;
        public UIInput ipInput;

		com.spring.paohuzi.socket.Game game;

        #region UNITY DELEGATE

        void OnEnable()
		{
			Init();
		}

		void OnDisable()
		{
            Init();
		}

		void Start()
		{
			game = socket.Game.game;
		}

		void Update()
		{
			// Tracks focus per field, so each field's check runs once on the first frame after it
			// loses focus.
			if(userName.isSelected)
			{
				isSelectedName = true;
			}
			else if(isSelectedName)
			{
				isSelectedName = false;
				// Passing false means the server name check is made once the local rules pass.
				checkAccountRequest(false);
			}

 			if(passWord.isSelected)
			{
				isSelectedPasswrod = true;
			}
			else if(isSelectedPasswrod)
			{
				isSelectedPasswrod = false;
				pwdfun();
			}
		}
        #endregion
        private void Init()
        {
            spriteName.SetActive(false);
            spritePass.SetActive(false);
            userName.value = string.Empty;
            passWord.value = string.Empty;
            isPwd = false;
            isName = false;
            isSelectedName = false;
            isSelectedPasswrod = false;
        }


		private void userCheck()
		{

            if (IsInvoking("checkAccountRequest"))
			{	
				CancelInvoke("checkAccountRequest");
			}
			Invoke("checkAccountRequest", 0.6f);
		}

		private void pwdCheck()
		{
			if (IsInvoking("pwdfun"))
			{	
				CancelInvoke("pwdfun");
			}
			Invoke("pwdfun", 0.8f);
		}

		private void doCheck(bool isCheck)
		{
			// isName follows the server answer directly; a false answer also shows message 28.
			isName = isCheck;
			spriteName.SetActive(isCheck);
			if(!isCheck)
			{
				game.commonPrompt(game.messageDict[28]);
			}
		}

        private void submit() {
            // isName is set only by doCheck after a focus-loss check; this path reruns the local
            // name rules without the server query.
            if (!isName)
            {
                checkAccountRequest(true);
            }
            else if (!isPwd)
            {
                pwdfun();
            }
            else
            {
                waitPanel.SetActive(true);
                regist(userNameStr, passWordStr, string.Empty, doRegist, doError);
            }
        }

		
		void doRegist(string token)
		{
            gameObject.SetActive(false);
            if (SaveManager.getIsSavePassWord())
            {
                SaveManager.SaveUserName(userNameStr);
                SaveManager.SavePassWord(passWordStr);
            }
          
            // The Photon client is polled on an interval before the connect call.
            GlobalManager.setInterval(socket.PhotonClient.update, 200, 0);
			string ipString = ipInput.label.text;
            socket.UserClient.token = token;
            socket.PhotonClient.connect(ipString, "Plate");
		}

		void doError(int code, JsonObject obj)
		{
			waitPanel.SetActive(false);
			Init();
		}

		
		bool pwdfun()
		{

			System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");

			passWordStr = passWord.value;
			spritePass.SetActive(false);
			isPwd = false;
			// Uses the same 6–18 length and ASCII letter-and-digit rules as the account panel's
			// password check; the mark sprite shows only on success.
			if (passWordStr.Length < 6)
			{
				game.commonPrompt(game.messageDict[6]);
			}
			else if (passWordStr.Length > 18)
			{
				game.commonPrompt(game.messageDict[7]);
			}
			else if (!rg.IsMatch(passWordStr))
			{
				game.commonPrompt(game.messageDict[9]);
			}
			else
			{
				isPwd = true;
				spritePass.SetActive(true);
			}
			return isPwd;
		}

		/// <param name="isSubmit">If set to <c>true</c> is submit.</param>
		private void checkAccountRequest(bool isSubmit)
		{
			userNameStr = userName.value;
			System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9一-龥]+$");
			spriteName.SetActive(false);
			isName = false;

			// A name must be 6–18 long by Game.TrueLength and use only ASCII letters, digits and
			// CJK ideographs.
			if (socket.Game.TrueLength(userNameStr) < 6)
			{
				game.commonPrompt(game.messageDict[4]);
			}
			else if (socket.Game.TrueLength(userNameStr) > 18)
			{
				game.commonPrompt(game.messageDict[5]);
			}
			else if (!rg.IsMatch(userNameStr))
			{
				game.commonPrompt(game.messageDict[8]);
			}
			else if (!isSubmit)
			{
				checkAccount(userNameStr, doCheck);
			}
		}
	}

}
