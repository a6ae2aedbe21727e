using UnityEngine;

namespace Common.Data
{
	/// <summary>
	/// Login Data.
	/// </summary>
	public class LoginData : IGameDatas
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LoginData"/> class.
		/// </summary>
		public LoginData()
		{
			// Optional
			IsSkipConfirm = false;
			// These flags and MainPosition live only in this instance; unlike the login fields
			// they are not saved to PlayerPrefs.
			IsSkipGloveConfirm = false;
			MainPosition = new Vector3(364f, 0f, 0f);
		}

		/// <summary>
		/// Gets the account.
		/// </summary>
		/// <value>The account.</value>
		public string Account { get { return PlayerPrefs.GetString(PlayerPrefsName.Account, string.Empty); } }

		/// <summary>
		/// Gets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password { get { return PlayerPrefs.GetString(PlayerPrefsName.Password, string.Empty); } }

		/// <summary>
		/// Gets the 顯示過FB綁定訊息ID.
		/// </summary>
		public string ShownFBBindMessage { get { return PlayerPrefs.GetString(PlayerPrefsName.ShownFBBindMessage, string.Empty); } }

		/// <summary>
		/// Gets the login platform.
		/// </summary>
		/// <value>The login platform.</value>
		public LoginPlatform LoginPlatform { get { return (LoginPlatform)PlayerPrefs.GetInt(PlayerPrefsName.LoginPlatform, 0); } }

		/// <summary>
		/// Gets a value indicating whether this instance is skip confirm.
		/// </summary>
		/// <value><c>true</c> if this instance is skip confirm; otherwise, <c>false</c>.</value>
		public bool IsSkipConfirm { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is skip glove confirm.
		/// </summary>
		/// <value><c>true</c> if this instance is skip glove confirm; otherwise, <c>false</c>.</value>
		public bool IsSkipGloveConfirm { get; set; }

		/// <summary>
		/// Gets or sets the main position.
		/// </summary>
		/// <value>The main position.</value>
		public Vector3 MainPosition { get; set; }

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Nothing
		}

		/// <summary>
		/// In some condition, clear account when user login failed.
		/// </summary>
		public void ClearAccount()
		{
			// Only the login keys are deleted and the FB bind message key stays. Afterwards
			// Account and Password read as empty and LoginPlatform as value 0.
			PlayerPrefs.DeleteKey(PlayerPrefsName.LoginPlatform);
			PlayerPrefs.DeleteKey(PlayerPrefsName.Account);
			PlayerPrefs.DeleteKey(PlayerPrefsName.Password);
		}

		/// <summary>
		/// Saves the login data.
		/// </summary>
		/// <param name="platform">Login platform.</param>
		/// <param name="account">Account.</param>
		/// <param name="password">Password.</param>
		public void SetLoginData(LoginPlatform platform, string account, string password)
		{
			// Nothing is cached in this class. The getters read PlayerPrefs on every call, so
			// these three writes show up right away and together.
			PlayerPrefs.SetInt(PlayerPrefsName.LoginPlatform, (int)platform);
			PlayerPrefs.SetString(PlayerPrefsName.Account, account);
			PlayerPrefs.SetString(PlayerPrefsName.Password, password);
		}
	}

	/// <summary>
	/// Login reward data.
	/// </summary>
	public class LoginRewardData : IGameDatas
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LoginRewardData"/> class.
		/// </summary>
		public LoginRewardData() { }

		/// <summary>
		/// Gets the month.
		/// </summary>
		/// <value>The month.</value>
		public int Month { get; private set; }

		/// <summary>
		/// Gets the day.
		/// </summary>
		/// <value>The day.</value>
		public int Day { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance can get reward.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance can get reward; otherwise, <c>false</c>.
		/// </value>
		public bool CanGetReward { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the login streak is kept.
		/// </summary>
		public bool IsKeepLogin { get; private set; }

		/// <summary>
		/// Gets the reward.
		/// </summary>
		/// <value>The reward.</value>
		public IResourceItem[] Reward { get; private set; }

		#region Logic
		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear() { }

		/// <summary>
		/// Sets the time data.
		/// </summary>
		/// <param name="month">Month.</param>
		/// <param name="day">Day.</param>
		public void SetTimeData(int month = -1, int day = -1)
		{
			// Called with no arguments, both fields become -1, which matches no real month or day.
			Month = month;
			Day = day;
		}

		/// <summary>
		/// Sets if can get reward.
		/// </summary>
		/// <param name="canGet">Can get reward?</param>
		public void SetCanGet(bool canGet)
		{
			CanGetReward = canGet;
		}

		/// <summary>
		/// Sets the reward.
		/// </summary>
		/// <param name="reward">Reward.</param>
		public void SetReward(IResourceItem[] reward)
		{
			// The array is kept by reference, not copied.
			Reward = reward;
		}

		/// <summary>
		/// Sets whether the login streak is kept.
		/// </summary>
		/// <param name="keepLogin">Is the login streak kept?</param>
		public void SetIsKeepLogin(bool keepLogin)
		{
			IsKeepLogin = keepLogin;
		}
		#endregion Logic
	}
}
