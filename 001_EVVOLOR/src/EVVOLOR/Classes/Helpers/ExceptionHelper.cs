/*
 * Helpers that always throw an HttpException with status 400 or 404 and the given message; neither
 * returns normally.
 */
using System.Net;
using System.Web;

namespace EVVOLOR.Classes.Helpers
{
    internal static class ExceptionHelper
    {
        internal static void BadRequestException(string message)
        {
            throw new HttpException((int)HttpStatusCode.BadRequest, message);
        }

        internal static void NotFoundException(string message)
        {
            throw new HttpException((int)HttpStatusCode.NotFound, message);
        }
    }
}
