/*
 * Checks that the module assembly embeds the client page, its stylesheet, its script and its
 * client icon, and that each one holds the tokens and names the other code relies on.
 */
using System.IO;
using UniteAudioCameraHubModule.Constants;
using Xunit;

namespace UniteAudioCameraHubModule.Tests
{
    public class ClientPageTests
    {
        /// <summary>
        /// Resource names are the prefix "UniteAudioCameraHubModule." followed by the folder path
        /// joined with dots. A wrong name makes the stream null, and the NotNull assert then fails
        /// clearly.
        /// </summary>
        private static string Resource(string name)
        {
            var stream = typeof(ModuleConstants).Assembly.GetManifestResourceStream("UniteAudioCameraHubModule." + name);
            Assert.NotNull(stream);
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ModuleHoldsThePageItsStyleScriptAndImage()
        {
            var html = Resource("ClientUI.Source.HtmlContent.html");
            // The page has to stay a template. Each braced token must still be in the stored
            // resource.
            Assert.Contains("{sitecss}", html);
            Assert.Contains("{UniteAudioCameraControlJS}", html);
            Assert.Contains("value=\"{initvalue}\"", html);
            Assert.Contains("{checked}", html);

            var css = Resource("ClientUI.Source.css.site.css");
            foreach (var colour in new[] { "branding-dark", "main-bg-color", "branding-light", "branding-grey", "branding-dark-grey" })
            {
                Assert.Contains("var(--" + colour + ")", css);
            }

            Assert.Contains("function onMessage(", Resource("ClientUI.Source.js.UniteAudioCameraControl.js"));
            Assert.NotEmpty(Resource("Images.icon-client.png"));
        }
    }
}
