/*
 * Generic asynchronous read contract, limited to reference types, that returns a sequence of T.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces.Base
{
    public interface IApiService<T> where T : class
    {
        Task<IEnumerable<T>> GetAllItemsAsync();
    }
}
