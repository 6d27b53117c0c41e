/*
 * Tests DownloadHandler against a local content server whose address is given through the
 * CONTENT_DELIVERY_URL environment variable. The server task answers every request with three
 * bytes: status 404 when the path contains missing, 200 otherwise. It keeps doing so until the
 * listener closes. The handler, ECHO with its download and popup canvases, and the landing UI's
 * OTA panel get their fields by reflection on inactive objects. Three cases then run in order: no
 * packages, a package of two files that download, and a package with a missing file.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Handlers.DownloadHandlers;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class DownloadHandlerTests
    {
        [Fact]
        public void APackageIsDownloadedUnderTheDownloadCanvasAndAMissingFileOrNoPackageShowsTheResetPopup()
        {
            var server = LocalBackend.Listen(out string url);
            Environment.SetEnvironmentVariable("CONTENT_DELIVERY_URL", url + "/");
            // The content server: every bundle but "missing" is there.
            var serving = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once finally closes the listener, and that ends the
                    // serving task.
                    try { context = await server.GetContextAsync(); } catch (Exception) { return; }
                    context.Response.StatusCode = context.Request.Url.AbsolutePath.Contains("missing") ? 404 : 200;
                    context.Response.OutputStream.Write(new byte[] { 1, 2, 3 });
                    context.Response.Close();
                }
            });
            var echo = new GameObject("ECHO").AddComponent<ECHO>();
            var downloadCanvas = Frames.Inactive("download canvas");
            var popupCanvas = Frames.Inactive("popup canvas");
            Fields.Set(echo, "downloadCanvas", downloadCanvas);
            Fields.Set(echo, "popupCanvas", popupCanvas);
            var otaPanel = new GameObject("ota panel");
            Fields.Set(new GameObject("landing").AddComponent<LandingUIManager>(), "otaPanel", otaPanel);
            var go = Frames.Inactive("download handler");
            var handler = go.AddComponent<DownloadHandler>();
            foreach (var field in new[] { "downloadBar", "loadingText" })
                Fields.Set(handler, field, new GameObject(field));
            Fields.Set(handler, "downloadTitle", new GameObject("title").AddComponent<TextMeshProUGUI>());
            var percentage = new GameObject("percentage").AddComponent<TextMeshProUGUI>();
            Fields.Set(handler, "downloadPercentage", percentage);
            Fields.Set(handler, "downloadFill", new GameObject("fill").transform);
            go.SetActive(true);
            try
            {
                // Nothing to download: the reset popup tells it, and the download canvas never shows.
                handler.StartCoroutine(handler.InitializeDownloadData(new List<DownloadPackage>()));
                // StartCoroutine runs the coroutine up to its first yield at once, so the popup is
                // already up without a frame.
                var popup = echo.GetCanvasVisibilityEvent(ECHOUI.Popup);
                Assert.True(popup.Visible);
                Assert.Contains("no packages to download", popup.Message);
                Assert.False(downloadCanvas.activeSelf);
                // The popup is hidden again so the failing case below starts with it closed.
                popup.Toggle(false);

                int done = 0;
                var package = new DownloadPackage("maps", true) { downloadNames = new List<string> { "a.bundle", "b.bundle" }, callback = () => done++ };
                handler.StartCoroutine(handler.InitializeDownloadData(new List<DownloadPackage> { package }));
                EngineLoop.RunFrame();
                Assert.True(downloadCanvas.activeSelf);
                // The bar's percentage goes with the files downloaded, never past 100%.
                var shown = new List<string>();
                // The loop runs up to 500 frames with 5 ms sleeps while the canvas shows, giving
                // the real HTTP requests time to finish, and records each frame's percentage text.
                for (int i = 0; i < 500 && downloadCanvas.activeSelf; i++) { EngineLoop.RunFrame(); shown.Add(percentage.text); System.Threading.Thread.Sleep(5); }
                Assert.Equal(1, done);
                // With two files, the bar reads 50% after the first one.
                Assert.Contains("50%", shown);
                Assert.All(shown, text => Assert.True(int.Parse(text.TrimEnd('%')) <= 100, text));
                Assert.False(downloadCanvas.activeSelf);
                Assert.False(popupCanvas.activeSelf);

                // a.bundle downloads, but missing.bundle is answered 404.
                var broken = new DownloadPackage("maps", true) { downloadNames = new List<string> { "a.bundle", "missing.bundle" }, callback = () => done++ };
                handler.StartCoroutine(handler.InitializeDownloadData(new List<DownloadPackage> { broken }));
                for (int i = 0; i < 500 && !popupCanvas.activeSelf; i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
                Assert.True(popupCanvas.activeSelf);
                Assert.Equal("ECHO COMMUNICATION ERROR", popup.Title);
                Assert.Contains("missing.bundle", popup.Message);
                Assert.False(otaPanel.activeSelf);
                // Half a second later done is still 1, the count left by the good package, so the
                // broken package's callback has not run.
                Frames.Wait(0.5f);
                Assert.Equal(1, done);
            }
            finally
            {
                // Closing the listener ends the server task, which gets up to a second, and the
                // URL is unset so later tests do not see it.
                server.Close();
                serving.Wait(1000);
                Environment.SetEnvironmentVariable("CONTENT_DELIVERY_URL", null);
            }
        }
    }
}
