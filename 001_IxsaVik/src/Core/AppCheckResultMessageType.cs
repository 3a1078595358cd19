/*
 * Pairs low and high results for the Ni major number, Ni minor number and App version numbers,
 * with none as 0.
 */
namespace IxsaVik.Core
{
    public enum AppCheckResultMessageType
    {
        none = 0,
        Ni主版号低 = 1,
        Ni主版号高 = 2,
        
        Ni次版号低 = 3,
        Ni次版号高 = 4,

        App版号低 = 5,
        App版号高 = 6
    }
}
