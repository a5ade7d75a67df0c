/*
 * Two plain property bags implementing RestSharp's IRestResponse and IRestResponse<T>, so a
 * response can be built by hand and passed wherever a RestSharp response is expected. The generic
 * class adds Data for a typed body. Cookies and Headers have private setters and no constructor
 * assigns them, so callers always read null from both.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RestSharp;
using RestSharp.Deserializers;

namespace Braledor.Api.Model
{
    internal class RemoteResponse : IRestResponse
    {
        public IRestRequest Request { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public string ContentEncoding { get; set; }
        public string Content { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public byte[] RawBytes { get; set; }
        public Uri ResponseUri { get; set; }
        public string Server { get; set; }
        public IList<RestResponseCookie> Cookies { get; private set; }
        public IList<Parameter> Headers { get; private set; }
        public ResponseStatus ResponseStatus { get; set; }
        public string ErrorMessage { get; set; }
        public Exception ErrorException { get; set; }
        /// <summary>
        /// Success is derived from StatusCode alone, inclusive 200–299: 204 gives true and 301
        /// gives false, even when ResponseStatus or ErrorException report a failure.
        /// </summary>
        public bool IsSuccessful => (int)StatusCode >= 200 && (int)StatusCode <= 299;
        public Version ProtocolVersion { get; set; }
    }

    internal class RemoteResponse<T> : IRestResponse<T>
    {
        public IRestRequest Request { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public string ContentEncoding { get; set; }
        public string Content { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public byte[] RawBytes { get; set; }
        public Uri ResponseUri { get; set; }
        public string Server { get; set; }
        public IList<RestResponseCookie> Cookies { get; private set; }
        public IList<Parameter> Headers { get; private set; }
        public ResponseStatus ResponseStatus { get; set; }
        public string ErrorMessage { get; set; }
        public Exception ErrorException { get; set; }
        /// <summary>
        /// Same status-code-only rule as the non-generic class, so Data may be null even when this
        /// is true.
        /// </summary>
        public bool IsSuccessful => (int)StatusCode >= 200 && (int)StatusCode <= 299;
        public Version ProtocolVersion { get; set; }
        /// <summary>
        /// Typed body; nothing here fills it from Content or RawBytes, so whoever builds the
        /// response must set it.
        /// </summary>
        public T Data { get; set; }
    }
}
