namespace Tekla.BIM
{
    /// <summary>
    /// An action on a value passed by reference, such as a struct that the callee fills.
    /// </summary>
    public delegate void ActionByRef<T>(ref T value);

    /// <summary>
    /// A function of a value passed by reference, such as a struct that the callee fills.
    /// </summary>
    public delegate TResult FuncByRef<T, TResult>(ref T value);
}
