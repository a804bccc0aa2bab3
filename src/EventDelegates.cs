/// <summary>
/// 通用委托
/// </summary>
public delegate void ED_Void();

/// <summary>
/// No arguments, returns TResult.
/// </summary>
public delegate TResult ED_0Param_Return<TResult>();

/// <summary>
/// Takes one T, returns TResult.
/// </summary>
public delegate TResult ED_1Param_Return<TResult, T>(T param);
