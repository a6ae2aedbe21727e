#region Header
/**
 * 登入請求可選參數
 *
 *
 * @file LoginRequest.cs
 */
#endregion Header

using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

namespace Engine.Net
{
	/// <summary>
	/// 登入請求可選參數
	/// </summary>
	public class LoginRequest : BaseRequest
	{	
		public LoginRequest( Json input ) {
			SingleValue = input;
		}

		/// <summary>
		/// 決定要用哪個封包
		/// </summary>
		public override int Rid{ get { return 0; } }
		
		/// <summary>
		/// 
		/// </summary>
		public static LoginRequest Create( GamePlatform gamePlatform, LoginPlatform loginPlatform, string token = "") {
			/*
			 * create：設定為固定值
			token：如傳遞此欄位，設定為任意值
			board：固定格式為  array( game_type , login_type ) 
				  game_type 登入平台。 1 為 android , 2 為 apple 
			 	  login_type 連線的類型 。1：GameWebView1 2：GameWebView2 3：APP(Android)  4：APP(iOS) 5：APP(Direct)
			 */
			Json value = new Json();
			value.IsArray = true;

			Json board = new Json();
			board.IsArray = true;

			board[0] = (int) gamePlatform;
			board[1] = (int) loginPlatform;
			board[2] = token;

			value[0] = "create";
			value[1] = board;

			return new LoginRequest( value );
		}

		/// <summary>
		/// 
		/// </summary>
		public static LoginRequest Logintoken( string account, string password, string ver, GamePlatform gamePlatform ) {
			/*
			 * logintoken：設定為固定值
			board：固定格式為  array( account , password , ver , game_type ) 
				     account 為空。
				  password 為空。
				  ver  補丁檔版本號
				  game_type 登入平台。 1 為 android , 2 為 apple 
			 */

			Json value = new Json();
			value.IsArray = true;

			Json board = new Json();
			board.IsArray = true;

			board[0] = account;
			board[1] = password;
			board[2] = ver;
			board[3] = (int) gamePlatform;

			value[0] = "logintoken";
			value[1] = board;

			return new LoginRequest( value );
		}

		/// <summary>
		/// 
		/// </summary>
		public static LoginRequest Login( string account, string password, string ver, GamePlatform gamePlatform ) {
			/*
			 * login：設定為固定值
			board：固定格式為  array( account , password , ver , game_type ) 
				     account 為空。
				  password 為空。
				  ver  補丁檔版本號
				  game_type 登入平台。 1 為 android , 2 為 apple 
			 */
			Json value = new Json();
			value.IsArray = true;

			Json board = new Json();
			board.IsArray = true;

			board[0] = account;
			board[1] = password;
			board[2] = ver;
			board[3] = (int) gamePlatform;

			value[0] = "login";
			value[1] = board;

			return new LoginRequest( value );
		}

        public override Json GetDebugData()
       		{ 
            	Json data = new Json();
	        	data[ "status" ] = RandomEx.GetInt(0, 10);
	        	data[ "data" ] = new Dictionary<string, object>() { { "rid", Rid } };
	        	return data;
        	}
	}
}
