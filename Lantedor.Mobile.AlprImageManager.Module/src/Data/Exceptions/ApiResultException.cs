/*
 * Exception that carries an ApiError's message as its Message and the error's code as StatusCode.
 */
using System;
using System.Net;

using Lantedor.Mobile.AlprImageManager.Data.Domain;

namespace Lantedor.Mobile.AlprImageManager.Data.Exceptions;

public sealed class ApiResultException : Exception
{
    public ApiResultException(ApiError error) : base(error.Message)
    {
        StatusCode = error.Code;
    }
    public HttpStatusCode StatusCode { get; }
}
