/*
 * Supplies the Android Facebook implementation, taken from FBComponentFactory with the
 * IfNotExist.AddNew option.
 */
using UnityEngine;

namespace Facebook
{
    public class AndroidFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<AndroidFacebook>(IfNotExist.AddNew);
            }
        }        
    }
}
