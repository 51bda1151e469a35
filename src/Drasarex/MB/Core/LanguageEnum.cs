/*
 * Twelve language members, each prefixed with an underscore, with implicit values 0 to 11.
 */
namespace Drasarex.MB.Core
{
    public enum LanguageEnum
    {
        _EN,
        _FR,
        _IT,
        _DE,
        _ES,
        _AR,
        _ZH_CN,
        _JA,
        _KO,
        _VI,
        _RU,
        _NL
    }
}
