namespace Facebook
{
    using static FB;
    using UnityEngine;

    /// <summary>
    /// Managed facebook loader for iOS.
    /// </summary>
    public class IOSFacebookLoader : CompiledFacebookLoader
    {
        /// <summary>
        /// Gets the fb.
        /// </summary>
        /// <value>
        /// The fb.
        /// </value>
        protected override IFacebook fb
        {
            get
            {
                // The iOS loader supplies the IOSFacebook component as the platform
                // implementation, fetched through the component factory.
                return FBComponentFactory.GetComponent<IOSFacebook>();
            }
        }
    }
}
