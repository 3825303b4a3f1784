/// <summary>
/// Declares callback delegate types. Most fall into three families by parameter shape: a params
/// object[] list (Multi), one object (Single) or none (Void). Each family has plain, out, ref and
/// T-returning variants.
/// </summary>
public delegate void AssetBundleLoadResultCallback(AssetRequestData rRequest);

public delegate void CutSceneAniOver();

/// <summary>
/// Because of params, a call may pass no arguments and receive an empty array, or pass one object[]
/// that becomes the array itself.
/// </summary>
public delegate void DelegateMulti(params object[] parameters);
public delegate void DelegateMultiOut(out object o, params object[] parameters);
/// <summary>
/// Every target in a multicast chain shares the caller's variable, so each target sees what earlier
/// ones wrote.
/// </summary>
public delegate void DelegateMultiRef(ref object reference, params object[] parameters);
public delegate T DelegateMultiRtOut<T>(out object o, params object[] parameters);
public delegate T DelegateMultiRtRef<T>(ref object reference, params object[] parameters);
public delegate T DelegateMultiRt<T>(params object[] parameters);

public delegate void DelegateSingle(object param);
public delegate void DelegateSingleOut(out object o, object param);
public delegate void DelegateSingleRef(ref object reference, object param);
public delegate T DelegateSingleRtOut<T>(out object o, object param);
public delegate T DelegateSingleRtRef<T>(ref object reference, object param);
public delegate T DelegateSingleRt<T>(object param);
public delegate void DelegateSingle<T>(T t);

public delegate void DelegateVoid();
public delegate void DelegateVoidOut(out object o);
public delegate void DelegateVoidRef(ref object reference);
public delegate T DelegateVoidRtOut<T>(out object o);
public delegate T DelegateVoidRtRef<T>(ref object reference);
public delegate T DelegateVoidRt<T>();
