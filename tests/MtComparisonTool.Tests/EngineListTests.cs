using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MtComparisonTool.Models;
using MtComparisonTool.Service;
using MtComparisonTool.Utilities;
using MtComparisonTool.ViewModels;
using Newtonsoft.Json;
using Sdl.Core.Globalization;
using Xunit;

namespace MtComparisonTool.Tests
{
    public class EngineListTests
    {
        [Fact]
        public async Task EnginesOfTheAccountThatFitTheProjectLanguages()
        {
            StandIns.StartServer();
            var translationEngineService = new TranslationEngineService();

            var response = await translationEngineService.GetTranslationEngines("session");
            var engines = JsonConvert.DeserializeObject<TranslationEngineResponse>(response.Content).TranslationEngines;
            // Source en-GB matches English engines by prefix only; the expected ids are the German
            // and French engines of engines.json, in the same order as Where keeps them.
            var fitting = new HelperMethods().GetCorrespondingEngines(engines, new Language("en-GB"),
                new[] { new Language("de-DE"), new Language("fr-CA") });

            Assert.Equal(new[] { "eng-ger-generic", "eng-fra-generic" }, fitting.Select(e => e.Id));
            Assert.False((await translationEngineService.GetTranslationEngines(null)).IsSuccessful);
        }

        [Fact]
        public void SearchShowsTheEnginesWhoseNameHoldsTheText()
        {
            var enginesViewModel = new TranslationEnginesViewModel(new ObservableCollection<TranslationEngine>(
                new[] { "deepltranslationprovider", "Generic en-de", "Generic en-fr" }.Select(n => new TranslationEngine { EngineName = n })));
            enginesViewModel.SearchBarViewModel = new SearchBarViewModel();
            Assert.Equal(3, enginesViewModel.FilteredEngines.Count);

            // The mixed case is deliberate: a single match, "Generic en-fr", shows the search
            // ignores case and matches part of a name.
            enginesViewModel.SearchBarViewModel.SearchText = "generic EN-F";

            Assert.Equal("Generic en-fr", enginesViewModel.FilteredEngines.Single().EngineName);
        }
    }
}
