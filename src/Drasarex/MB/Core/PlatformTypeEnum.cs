namespace Drasarex.MB.Core
{
    public enum PlatformTypeEnum
    {
        /// <summary>
        /// -1 marks unset; a default-initialised value is Normal.
        /// </summary>
        NotDefined = -1,
        Normal = 0,
        Inverse = 1,
        Dodging = 2, //Платформы, от которых можно увклониться в 30 градусов
        Destroyed = 3 //"Ломающаяся" лаборатория
    }
}
