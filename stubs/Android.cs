// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass), for the Unity player's
// Java class UnityPlayer, and for the Android SMS payment SDK's class PaymentJoy. A Java class name
// binds the C# class of the same full name below. The payment stand-in is a billing stand-in: it
// answers unpaid. No key, setting or date unlocks anything; only the tests may make it answer paid.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject)) value = new AndroidJavaObject();
            return (T)value;
        }

        object Call(string methodName, object[] args)
        {
            return type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        // The running activity; nothing here looks into it.
        public static object currentActivity = new object();
    }
}

namespace com.joymeng.PaymentSdkV2
{
    public static class PaymentJoy
    {
        static readonly HashSet<int> sent = new HashSet<int>();
        // The answer to a charge that was sent: 2, failed. Only the tests replace it.
        internal static Func<int, int> answer = chargeIndex => 2;

        internal static void Reset() { sent.Clear(); answer = chargeIndex => 2; }

        public static void onCreate(AndroidJavaObject activity) { }
        public static void doCharge(int chargeIndex) { sent.Add(chargeIndex); }
        // -1 while no charge of that index was sent.
        public static int getResult(int chargeIndex) { return sent.Contains(chargeIndex) ? answer(chargeIndex) : -1; }
        public static void exitGame(AndroidJavaObject activity) { Application.Quit(); }
    }
}
