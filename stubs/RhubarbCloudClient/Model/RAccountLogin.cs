// Stand-in for the RhubarbVR cloud client library: the login form's model.
using System.ComponentModel.DataAnnotations;

namespace RhubarbCloudClient.Model
{
    public class RAccountLogin
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
        public string Code { get; set; }
    }
}
