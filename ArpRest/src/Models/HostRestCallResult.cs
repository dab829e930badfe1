/*
 * Typed host reply. HasSucceeded treats result_code 0 as success, which is also the value when the
 * field is absent.
 */
namespace ArpRest.LogoApp.Models
{
    public class HostRestCallResult<T>
    {
        public int result_code { get; set; }

        public string result_message { get; set; }

        public T result { get; set; }

        public string path { get; set; }

        public bool HasSucceeded()
        {
            return result_code == 0;
        }
    }
}
