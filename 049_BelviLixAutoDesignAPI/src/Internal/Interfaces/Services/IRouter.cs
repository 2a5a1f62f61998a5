/*
 * Routes a request asynchronously, either as a typed parameter or as a plain string.
 */
using System.Threading.Tasks;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.API.Internal.Interfaces.Services;
public interface IRouter
{
	public Task<IMADResult> Route(IMADParameter parameter);
	public Task<string> Route(string parameter);
};
