/*
 * Thin wrappers over Newtonsoft.Json that turn objects into JSON text and back.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;

namespace EventCheckIn.Helpers
{
    public static class JsonSerializerHelper
    {
        public static string SerializeObject<T>(object requestDataModel) => JsonConvert.SerializeObject(requestDataModel);

        public static TResult Deserialize<TResult>(string jsonObj)
        {
            try
            {
                TResult tObj = default(TResult);
                // Null or empty text yields default(TResult), for example null for a class,
                // without calling the parser.
                if (!string.IsNullOrEmpty(jsonObj))
                {
                    tObj = JsonConvert.DeserializeObject<TResult>(jsonObj);
                }

                return tObj;
            }
            catch (Exception)
            {
                // A parse failure breaks into the debugger, and then the original exception is
                // rethrown to the caller.
                Debugger.Break();

                throw;
            }
        }
    }
}
