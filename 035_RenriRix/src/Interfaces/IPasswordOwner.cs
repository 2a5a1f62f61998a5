namespace RenriRix.Interfaces
{
    /// <summary>
    /// A view that holds a password box (not data-bound); the proxy settings read and write the password through it.
    /// </summary>
    public interface IPasswordOwner
    {
        string Password { get; set; }
    }
}
