/*
 * Carries the HTTP status of a failed server call, for example "Update failed with status code
 * NotFound (404). Reason: …".
 */
using System;

namespace SIMULTAN.AutoUpdate.Client
{
    public class UpdateException : Exception
    {
        public System.Net.HttpStatusCode StatusCode { get; }

        public UpdateException(System.Net.HttpStatusCode statusCode, string message) :
            base(string.Format("Update failed with status code {0} ({2}). Reason: {1}", statusCode, message, (int)statusCode))
        {
            this.StatusCode = statusCode;
        }
    }
}
