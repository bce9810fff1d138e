/// <summary>
/// One-argument form; RennoTo.SAction takes two arguments of type T.
/// </summary>
public delegate R SAction<R, T>(T obj);
