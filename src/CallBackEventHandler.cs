/// <summary>
/// Parameterless void callback; SdkPay.Pay takes one to report a successful payment.
/// </summary>
public delegate void CallBackEventHandler();
