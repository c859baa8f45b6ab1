// Stand-in for the RhubarbVR cloud client library: the register form's model.
using System.ComponentModel.DataAnnotations;

namespace RhubarbCloudClient.Model
{
    public class RUserRegistration
    {
        [Required]
        public string UserName { get; set; }
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
