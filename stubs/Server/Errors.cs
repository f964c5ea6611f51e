// Stand-in for the app's backend (which can't be had): the error answers {"error":true,"errorno":N,"errormsg":"..."}.
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class Errors
    {
        // {"error":true,"errorno":N,"errormsg":"..."} with the given HTTP status (200 for the auth AuthError answers).
        public static IResult Json(int errorno, string errormsg, int status = 200)
            => Results.Json(new { error = true, errorno, errormsg }, statusCode: status);

        // HTTP 401: no or unknown consumer/token (the client turns it into an auth error).
        public static IResult Unauthorized(string errormsg = "Unauthorized") => Json(401, errormsg, 401);

        // HTTP 500 with the body the client parses as ServerErrorException.ServerError (codes from CommonApiErrors).
        public static IResult Server(int errorno, string errormsg) => Json(errorno, errormsg, 500);

        public static IResult NotFound(string errormsg = "Not found") => Json(404, errormsg, 404);

        // {"error":false}
        public static IResult Ok() => Results.Json(new { error = false });
    }
}
