/*
 * Drives an account form that binds an email, phone or device to an account, resets or changes its
 * password, or unbinds a device. The check methods (checkUser, checkPwd, getNewPasswrod1,
 * checkMailPhone, checkCodeStr) copy the field being edited into a stored string, then either set
 * a pass flag or show a red prompt. Each send method runs the first check that has not passed and
 * returns, so one call advances one stage. Once every check passes it issues the AccountHttp
 * request, and the result code goes to a callback that prompts the user and may hide the panel.
 * clear resets all state on start and on disable.
 */
using UnityEngine;
using System.Collections.Generic;

using garnotix.units;

namespace com.spring.paohuzi
{
	public class UserIdManager : AccountHttp 
	{
		/// <summary>
		/// Inputs watched by Update; clear also empties every one of them.
		/// </summary>
		public List<UIInput> UIInputList;

		string userNameStr = string.Empty;
		string passWordStr = string.Empty;
		string emailStr = string.Empty;
		string codeStr = string.Empty;
		string newPassWordStr1 = string.Empty;
		string newPassWordStr2 = string.Empty;
		/// <summary>
		/// Contact kind chosen by checkMailPhone: 0 is none or invalid, 1 is email, 2 is a phone
		/// number. It decides which request the send methods issue.
		/// </summary>
		int restCode = 0;

		/// <summary>
		/// The first input found selected; the next check method reads its value and then sets this
		/// back to null.
		/// </summary>
		UIInput selectedInput = null;

		bool isUserNameOK = false;
		bool isPassWordOK = false;
		bool isCodeOK = false;

		public bool newPasswrodIsOk1 = false;
		public bool newPasswrodIsOk2 = false;

		/// <summary>
		/// Credentials copied just before a reset or change request, so savePassWord can hand them
		/// to the login panel after the reply arrives.
		/// </summary>
		string revisePassWord = string.Empty;
		string reviseUserName = string.Empty;

		com.spring.paohuzi.socket.Game game;

		void Start()
		{
			game = socket.Game.game;

			clear();
		}

		void Update()
		{
			// While nothing is tracked, remembers the first selected input in list order.
			if(selectedInput == null)
			{
				foreach(UIInput ld in UIInputList)
				{
					if(ld.isSelected)
					{
						selectedInput = ld;
						break;
					}
                }
            }
            else
            {
               
                // When the tracked input loses focus, its onSubmit delegates run. selectedInput
                // stays set until a check method resets it, so this repeats each frame until then.
                if (!selectedInput.isSelected)
                {
                    
                    EventDelegate.Execute(selectedInput.onSubmit);
                }
            }
		}

		void OnDisable()
		{
			clear();
		}

		//检查用户名
		public void checkUser()
		{
			// The flag becomes true only later, in doCheck, after the server check; a name that
			// fails any local rule leaves it false.
			isUserNameOK = false;

			if(selectedInput != null)
			{
				// With no focused input, the last stored name is checked again, as happens when a
				// send method calls this.
				userNameStr = selectedInput.value;
            }

			//使用正则表达式判断是否为中英混合  
			System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9一-龥]+$");  
			
			// Length, as measured by Game.TrueLength, must be 6 to 18. The regex then allows only
			// ASCII letters, digits and CJK ideographs in the 一–龥 range.
			if(socket.Game.TrueLength(userNameStr) < 6)
			{
				string messageStr = "[ff0000]"+game.messageDict[4]+"[-]";
				game.commonPrompt(messageStr);
			}
			else if(socket.Game.TrueLength(userNameStr) > 18)
			{
				string messageStr = "[ff0000]"+game.messageDict[5]+"[-]";
				game.commonPrompt(messageStr);
			}
			else if(!rg.IsMatch(userNameStr))
			{
				string messageStr = "[ff0000]"+game.messageDict[8]+"[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				UnityEngine.Debug.Log("=====111=====");
				// Only a name that passes every local rule reaches the server check.
				checkAccount(userNameStr, new System.Action<bool>(doCheck));
			}

			selectedInput = null;
		}

		void doCheck(bool isCheck)
		{
			// The name passes only when checkAccount reports false; a true result shows the 账号不存在
			// prompt and keeps the flag false.
			if(!isCheck)
			{
				isUserNameOK = true;
                UnityEngine.Debug.Log("======33==========");
			}
			else
			{
				isUserNameOK = false;
				string messageStr = "[ff0000]账号不存在[-]";
				game.commonPrompt(messageStr);
			}
		}
        



        //检查新密码
        public void getNewPasswrod1()
        {
            System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");

            this.newPasswrodIsOk1 = false;

            if (selectedInput != null)
            {
                newPassWordStr1 = selectedInput.value;
            }

            // Uses the same 6–18 length and ASCII letter-and-digit rules as checkPwd, with 新
            // prefixed to the same messages. Example: 'abc12' is 5 characters long and fails the
            // first test.
            if (newPassWordStr1.Length < 6)
            {
                
                string messageStr = "[ff0000]" + "新" + game.messageDict[6] + "[-]";
                game.commonPrompt(messageStr);
            }
            else if (newPassWordStr1.Length > 18)
            {
                
                string messageStr = "[ff0000]" + "新" + game.messageDict[7] + "[-]";
                game.commonPrompt(messageStr);
            }
            else if (!rg.IsMatch(newPassWordStr1))
            {
               
                string messageStr = "[ff0000]" + "新" + game.messageDict[9] + "[-]";
                game.commonPrompt(messageStr);
            }
            else
            {
                this.newPasswrodIsOk1 = true;
            }

            selectedInput = null;
		}



		//检查密码
		public void checkPwd()
		{
            System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");

			isPassWordOK = false;

			if(selectedInput != null)
			{
				passWordStr = selectedInput.value;
			}

			// Length must be 6 to 18 inclusive, then only letters and digits are allowed. For
			// example, 'pass_123' has a valid length but fails the regex.
			if(passWordStr.Length < 6)
			{
				string messageStr = "[ff0000]"+game.messageDict[6]+"[-]";
				game.commonPrompt(messageStr);
			}
			else if(passWordStr.Length > 18)
			{
				string messageStr = "[ff0000]"+game.messageDict[7]+"[-]";
				game.commonPrompt(messageStr);
			}
			else if(!rg.IsMatch(passWordStr))
			{
				string messageStr = "[ff0000]"+game.messageDict[9]+"[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				isPassWordOK = true;
			}

			selectedInput = null;
		}



		//检查邮箱号或者手机号
		public void checkMailPhone()
		{
			if(selectedInput != null)
			{
				emailStr = selectedInput.value;
            }

			//邮箱验证
			string Mail = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
			
			//手机号码验证
            string Phone = @"^[1][3-8]+\d{9}";

			//正则表达式中调用IsMatch方法
			System.Text.RegularExpressions.Regex EmailRegEx = new System.Text.RegularExpressions.Regex(Mail);
			System.Text.RegularExpressions.Regex PhoneRegEx = new System.Text.RegularExpressions.Regex(Phone);

			if (EmailRegEx.IsMatch(emailStr))
			{
				restCode = 1;
			}
			else if (PhoneRegEx.IsMatch(emailStr))
			{
				restCode = 2;
			}
			else
			{
				// Resetting to 0 makes the next send call repeat this check.
				restCode = 0;
				string messageStr = "[ff0000]请输入正确的邮箱地址或者手机号码。[-]";
				game.commonPrompt(messageStr);
			}
			selectedInput = null;
		}


		//检查验证码
		public void checkCodeStr()
		{
			if(selectedInput != null)
			{
				codeStr = selectedInput.value;
			}

			// Any non-empty code passes; its content is left for the server to judge.
			if(codeStr.Length == 0)
			{
				string messageStr = "[ff0000]请输入验证码[-]";
				game.commonPrompt(messageStr);
				isCodeOK = false;
			}
			else
			{
				isCodeOK = true;
			}

			selectedInput = null;
		}


		//发送绑定短信
		void sendBindingCode()
		{
			// Requests a binding code: name, password and contact must pass first, and the code
			// argument is sent empty.
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else if(restCode == 0)
			{
				checkMailPhone();
			}
			else if(restCode == 1)
			{
				bindMail(userNameStr, emailStr, passWordStr, string.Empty, new System.Action<int>(CodeBack));
            }
			else if(restCode == 2)
			{
				bindPhone(userNameStr, passWordStr, emailStr, string.Empty, new System.Action<int>(CodeBack));
            }
		}

        //发绑定请求
		void sendBinding()
		{

			// Same stages as sendBindingCode plus a non-empty code, then the bind request itself,
			// with bindBack handling the reply.
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else if(restCode == 0)
			{
				checkMailPhone();
			}
			else if(!isCodeOK)
			{
				checkCodeStr();
			}
			else if(restCode == 1)
			{
				bindMail(userNameStr, emailStr, passWordStr, codeStr, new System.Action<int>(bindBack));
			}
			else if(restCode == 2)
			{
				bindPhone(userNameStr, passWordStr, emailStr, codeStr, new System.Action<int>(bindBack));
            }

		}


		//发送重置密码请求
		void sendRestCode()
		{
			// Requesting a reset code needs only a checked name and contact, not a password.
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(restCode == 0)
			{
				checkMailPhone();
			}
			else if(restCode == 1)
			{
				restMail(userNameStr, emailStr, string.Empty, string.Empty, new System.Action<int>(CodeBack));
            }
			else if(restCode == 2)
			{
				restPhone(userNameStr, emailStr, string.Empty, string.Empty, new System.Action<int>(CodeBack));
            }
		}

		//发送重置密码请求
		void sendRest()
		{
			// passWordStr is sent as the password to set. It is stored with the name before the
			// request so savePassWord can use them.
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else if(restCode == 0)
			{
				checkMailPhone();
			}
			else if(!isCodeOK)
			{
				checkCodeStr();
			}
			else if(restCode == 1)
			{
				revisePassWord = passWordStr;
				reviseUserName = userNameStr;
				restMail(userNameStr, emailStr, passWordStr, codeStr, new System.Action<int>(restBack));
			}
			else if(restCode == 2)
			{
				revisePassWord = passWordStr;
				reviseUserName = userNameStr;
				restPhone(userNameStr, emailStr, codeStr, passWordStr, new System.Action<int>(restBack));
            }
		}


		//绑定设备
		void sendBindDevice()
		{
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else
			{
				// SystemInfo.deviceUniqueIdentifier ties the request to this device; bindBack is
				// shared with the mail and phone binding.
				bindDevice(userNameStr, passWordStr, SystemInfo.deviceUniqueIdentifier, new System.Action<int>(bindBack));
            }
		}


        //重置密码
		void sendRestDevice()
		{
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else
			{
				// Stored before the request for savePassWord, as in sendRest.
				revisePassWord = passWordStr;
				reviseUserName = userNameStr;
				restDevice(userNameStr, passWordStr, SystemInfo.deviceUniqueIdentifier, new System.Action<int>(restBack));
            }
		}

        //解除绑定
		void sendRemoveDevice()
		{
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
			else
			{
                removeDevice(userNameStr, passWordStr, SystemInfo.deviceUniqueIdentifier, new System.Action<int>(removeBack));
            }
		}

        //修改密码
		void sendRevise()
		{
			// Needs the current password checked by checkPwd and the new one by getNewPasswrod1
			// before the change request is sent.
			if(!isUserNameOK)
			{
				checkUser();
			}
			else if(!isPassWordOK)
			{
				checkPwd();
			}
            else if (!this.newPasswrodIsOk1)
            {
                getNewPasswrod1();
            }
			else
			{
				// The new password, not the old one, is kept for savePassWord.
				revisePassWord = newPassWordStr1;
				reviseUserName = userNameStr;
				changePassword(userNameStr, passWordStr, newPassWordStr1, new System.Action<int>(reviseBack));
			}
		}

		/// <summary>
		/// 发送回调
		/// </summary>
		/// <param name="code">Code.</param>
		void CodeBack(int code)
		{
			// Result codes: 0 is success, -100 means no connection, and any other code is cast to
			// short and shown as the ErrorCode enum's description. On success the prompt names
			// email or phone from restCode.
			if(code == 0)
			{
				//显示
				if(restCode == 1)
				{
					string messageStr = "验证码已发送到邮箱";
					game.commonPrompt(messageStr);
				}
				else if(restCode == 2)
				{
					string messageStr = "验证码已发送到手机";
					game.commonPrompt(messageStr);
				}
			}
			else if(code == -100)
			{
				string messageStr = "[ff0000]无法连接到服务器[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				// Example: code 5 becomes (short)5, and the description of ErrorCode value 5 is
				// shown in red.
				string messageStr = "[ff0000]" + EnumExtensions.GetEnumDescription((ALMETRA.Operations.ErrorCode)(short)code) + "[-]";
				game.commonPrompt(messageStr);
			}
		}

		/// <summary>
		/// 绑定回调
		/// </summary>
		/// <param name="code">Code.</param>
		void bindBack(int code)
		{
			if(code == 0)
			{
				//显示
				string messageStr = "恭喜您绑定成功";
				game.commonPrompt(messageStr);
				// Hiding the panel triggers OnDisable, which clears the form.
				gameObject.SetActive(false);
			}
			else if(code == -100)
			{
				string messageStr = "[ff0000]无法连接到服务器[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				string messageStr = "[ff0000]" + EnumExtensions.GetEnumDescription((ALMETRA.Operations.ErrorCode)(short)code) + "[-]";
				game.commonPrompt(messageStr);
			}
		}

		/// <summary>
		/// 重置密码
		/// </summary>
		/// <param name="code">Code.</param>
		void restBack(int code)
		{
			if(code == 0)
			{
				//显示
				string messageStr = "重置密码成功，是否记住新的密码？";
				// Offers to remember the new password; the prompt is given the method name
				// savePassWord and this object.
				game.choosePrompt(messageStr, "savePassWord", string.Empty, gameObject);
			}
			else if(code == -100)
			{
				string messageStr = "[ff0000]无法连接到服务器[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				string messageStr = "[ff0000]" + EnumExtensions.GetEnumDescription((ALMETRA.Operations.ErrorCode)(short)code) + "[-]";
				game.commonPrompt(messageStr);
			}
		}

		/// <summary>
		/// 改密码回调
		/// </summary>
		/// <param name="code">Code.</param>
		void reviseBack(int code)
		{
			if(code == 0)
			{
				//显示
				string messageStr = "修改密码成功，是否记住新的密码？";
				game.choosePrompt(messageStr, "savePassWord", string.Empty, gameObject);
			}
			else if(code == -100)
			{
				string messageStr = "[ff0000]无法连接到服务器[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				string messageStr = "[ff0000]" + EnumExtensions.GetEnumDescription((ALMETRA.Operations.ErrorCode)(short)code) + "[-]";
				game.commonPrompt(messageStr);
			}
		}

		void savePassWord()
		{
			// Passes the stored name and new password to LoginPanel. Hiding the panel then clears
			// the form through OnDisable.
			LoginPanel lp = game.LoginPanel.GetComponent<LoginPanel>();
			lp.reviseNewPassWord(reviseUserName, revisePassWord);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 解绑回调
		/// </summary>
		/// <param name="code">Code.</param>
		void removeBack(int code)
		{
			if(code == 0)
			{
				string messageStr = "解除绑定成功";
				game.commonPrompt(messageStr);
				//显示
				gameObject.SetActive(false);
			}
			else if(code == -100)
			{
				string messageStr = "[ff0000]无法连接到服务器[-]";
				game.commonPrompt(messageStr);
			}
			else
			{
				string messageStr = "[ff0000]" + EnumExtensions.GetEnumDescription((ALMETRA.Operations.ErrorCode)(short)code) + "[-]";
				game.commonPrompt(messageStr);
			}
		}

		/// <summary>
		/// Resets every stored string and flag, restCode and the tracked input, and empties each
		/// listed input, so a reopened panel starts again at the first stage.
		/// </summary>
		public void clear()
		{
            
            userNameStr = string.Empty;
			passWordStr = string.Empty;
			newPassWordStr1 = string.Empty;
			newPassWordStr2 = string.Empty;
			emailStr = string.Empty;
			codeStr = string.Empty;
			isUserNameOK = false;
			isPassWordOK = false;
			newPasswrodIsOk1 = false;
			newPasswrodIsOk2 = false;
			isCodeOK = false;
			restCode = 0;
			selectedInput = null;
			foreach(UIInput ld in UIInputList)
			{
				ld.value = string.Empty;
			}
		}

		
	}
}
