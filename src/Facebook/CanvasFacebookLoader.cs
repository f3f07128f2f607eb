/*
 * Gives the remote loader base the class name "CanvasFacebook" to load.
 */
using UnityEngine;

namespace Facebook {
    public class CanvasFacebookLoader : FB.RemoteFacebookLoader {
        protected override string className {
            get {
                return "CanvasFacebook";
            }
        }
    }
}
