/*
 * Wraps a static Java payment class, reached through Unity's Android bridge, in a single lazily
 * created instance. initPaymentSDK must run first: it binds the Java class and passes the current
 * activity to the Java onCreate. Every other method calls mJavaClass, which stays null until that
 * binding. Charge, exit and more-game calls forward a charge index or the activity, and the
 * remaining methods return flags read from Java.
 */
using UnityEngine;

public class PaymentSDK{
	private AndroidJavaClass mJavaClass;
	/// <summary>
	/// Guards against binding twice; it is set before the Java calls, so a second call returns
	/// early even if the first one threw.
	/// </summary>
	private bool isCreated;


	private PaymentSDK()
	{
	
	}

	private static PaymentSDK mInstance = null;
	/// <summary>
	/// Creates the instance on first read; the private constructor leaves all setup to
	/// initPaymentSDK.
	/// </summary>
	public static PaymentSDK getInstance
	{
		get{
			if (mInstance == null)
			{
				mInstance = new PaymentSDK ();
			}
			return mInstance;
		}
	}
	public void initPaymentSDK()
	{
		if (isCreated) {
			Debug.Log ("already created");
			return;
		}
		isCreated = true;
		mJavaClass = new AndroidJavaClass ("com.joymeng.PaymentSdkV2.PaymentJoy");
		// UnityPlayer.currentActivity is the running Android activity, and the using blocks
		// release both Java references once the call returns.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("onCreate", jo);
			}
		}

	}

	
	public void doCharge(int chargeIndex)
	{
		mJavaClass.CallStatic ("doCharge", chargeIndex);

	}
	
	public int getResult(int chargeIndex)
	{
		// The Java int for this charge index is passed back unchanged; its meaning is set on the
		// Java side.
		int result = mJavaClass.CallStatic<int> ("getResult",chargeIndex);
		
		return result;
	}
	public void exitGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("exitGame", jo);
			}
		}

	}

	public bool haveEndlessMode()
	{
		bool result = mJavaClass.CallStatic<bool>("haveEndlessMode");

		return result;
	}

	public bool haveMoreGame()
	{
		bool result = mJavaClass.CallStatic<bool>("haveMoreGame");
		return result;
	}

	public void startMoreGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("startMoreGame", jo);
			}
		}
	}

	public bool isMusic()
	{
		bool result = mJavaClass.CallStatic<bool>("isMusicon");
		
		return result;
	}
}
