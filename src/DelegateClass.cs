/// <summary>
/// 1.定义委托的种类: MyDelegate
/// </summary>

public delegate object MyDelegate( params object[] args);

/// <summary>
/// Same params signature as MyDelegate, but the call returns nothing.
/// </summary>
public delegate void MyVoidDelegate(params object[] args);
