using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using KnowledgeService.Server;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Config.KnowledgeWebApiSettings;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.Logic.SideBar;
using Knowledge = SelneRel.Modules.KnowledgeCenter.Service.KnowledgeService;
using Xunit;

/// <summary>
/// The knowledge center's service and the side bar's videos, against the knowledge stand-in server at the
/// address the program's setting KnowledgeApiBaseUrl names.
/// </summary>
public class KnowledgeServiceTests
{
    [Fact]
    public async Task TheKnowledgeCenterListsTheServersDocumentsAndVideos()
    {
        using (new KnowledgeServer(KnowledgeServiceSettings.Instance.KnowledgeApiBaseUrl, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "knowledge.json")))
        {
            var german = new List<OrderedContentLanguage> { new OrderedContentLanguage { LanguageType = LanguageType.German, Sequence = 1 } };

            var documents = await Knowledge.Instance.GetDocumentLinksAsync(CantonType.NW, false, DocumentType.Instructions, null, german, 2024);
            Assert.Equal(new[] { "nw-instructions-2024" }, documents.Select(d => d.Link));
            var federal = await Knowledge.Instance.GetDocumentLinksAsync(CantonType.NW, true, DocumentType.Instructions, null, german, 2024);
            Assert.Equal(new[] { "ch-instructions-2024" }, federal.Select(d => d.Link));
            Assert.Contains("Wegleitung NW 2024", await Knowledge.Instance.GetPreparedHtmlDocument("nw-instructions-2024"));

            var videos = await YoutubeVideoProvider.Instance.GetVideosAsync();
            Assert.Equal(new[] { "Erste Schritte", "Rangliste der Gemeinden", "Webinar: Neuerungen im Steuerjahr" }, videos.Select(v => v.Title));
            Assert.Equal(TimeSpan.FromSeconds(184), videos.First().Duration);
            // The side bar groups them by BASIC, the active module's code (IA) and WEBINAR, and opens the info mail link
            // of the active language.
            Assert.Equal(new[] { "BASIC", "IA", "WEBINAR" }, videos.Select(v => v.Categories.Single()));
            Assert.Equal("http://127.0.0.1:5086/infomail/de", (await KnowledgeServiceInstance.Default.GetLinkAsync("Infomail_de")).Link.Url);
        }
    }
}
