/*
 * Hands out a client of type T and resets it, given a killProcess flag.
 */
namespace BelviLix.AutoDesign.API.Internal.Interfaces.Services;

internal interface IIPCClientProvider<T> where T : class
{
	public T GetClient();
	public void Reset(bool killProcess);
}
