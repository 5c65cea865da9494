using RubiconServer.Enums;

namespace RubiconServer
{
    public static class TCOManager
    {
        public const int USECASEPARAM_LENGTH = 4;

        /// <summary>
        /// Default additional parameters of a use case: every option bit clear, as the editor sets
        /// them when a use case is chosen.
        /// </summary>
        public static byte[] GetUsecaseParams(TCUsecase usecase) => new byte[USECASEPARAM_LENGTH];
    }
}
