/*
 * Sends fulfilled-quantity updates, in bulk or singly, to the invoice service through the base
 * class's typed client. Both methods serialize the request model to a JSON string and parse the
 * reply as an ErrorMessageDto. An exception gives null.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Errors;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using Newtonsoft.Json;

namespace EventCheckIn.Services.Rest
{
    public class InvoiceApiService : BaseRestService<IInvoiceApiRestService>, IInvoiceApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public InvoiceApiService() : base(EnvironmentConfig.Current.InvoiceUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        public async Task<ErrorMessageDto> UpdateFulfilledQuantityBulk(RequestFulfilledQuantityList fulfilledQuantities)
        {
            try
            {
                var timer = new Stopwatch();
                timer.Start();

                var content = JsonConvert.SerializeObject(fulfilledQuantities);

                // The typed client takes the already serialized JSON string, not the model.
                var response = await GetService(EnvironmentConfig.Current.InvoiceUrl).UpdateFulfilledQuantityBulk(content);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // A non-200 reply returns null without reading the body.
                    return null;
                }
                var result = JsonConvert.DeserializeObject<ErrorMessageDto>(await response.Content.ReadAsStringAsync());
                timer.Stop();
                // The elapsed time is logged only when the call returned 200 and the body parsed.
                App.DebugWrite("FulFill: " + timer.ElapsedMilliseconds.ToString() + " ");
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<ErrorMessageDto> UpdateFulfilledQuantity(RequestFulfilledQuantity fulfilledQuantity)
        {
            try
            {
                var content = JsonConvert.SerializeObject(fulfilledQuantity);
                // No status check is made, so the body of any reply is parsed as an
                // ErrorMessageDto. A body that cannot be parsed throws, and the catch returns
                // null.
                var response = await GetService(EnvironmentConfig.Current.InvoiceUrl).UpdateFulfilledQuantity(content);
                return JsonConvert.DeserializeObject<ErrorMessageDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
