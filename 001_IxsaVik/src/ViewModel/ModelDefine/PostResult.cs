/*
 * Carries the outcome of a post: result value, success and session timeout flags, and error, alarm
 * and stack trace texts.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class PostResult
    {
        public string PostResultValue { get; set; }
        public bool IsSuccess { get; set; }
        public bool IsSessionTimeout { get; set; }
        public string ErrorMessage { get; set; }
        public string AlarmMessage { get; set; }
        public string ErrorStacktrace { get; set; }
    }
}
