#if UNITY_ANDROID
using UnityEngine;
#endif

using System;


public interface IMmediaAdNativeHelper
{
    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <param name="className">Class name.</param>
    /// <param name="instanceMethod">Instance method.</param>
    void CreateInstance(string className, string instanceMethod);

    /// <summary>
    /// Call the specified methodName  without return value.
    /// </summary>
    /// <param name="methodName">Method name.</param>
    void Call(string methodName, params object[] args);

    /// <summary>
    /// Call the specified methodName with a argument.
    /// </summary>
    /// <param name="methodName">Method name.</param>
    /// <param name="signature">The signature will be String, "java.lang.String"; Int, I; etc.</param>
    /// <param name="arg">argument.</param>
    void Call(string methodName, string signature, object arg);

    /// <summary>
    /// Call the specified methodName with a return value.
    /// </summary>
    /// <param name="methodName">Method name.</param>
    ReturnType Call<ReturnType>(string methodName, params object[] args);
}
