/*
 * Runs the game under other system cultures and checks which language its text comes out in:
 * Spanish for Spanish, Catalan and Basque systems, and English for French.
 */
using System;
using System.Globalization;
using Xunit;

namespace Tests
{
    public class LanguageTests
    {
        /// <summary>Runs the test as on a system in the given language.</summary>
        static void InCulture(string name, Action test)
        {
            // Both cultures are kept and restored in finally, so a failing assertion cannot leave
            // later tests in a foreign culture; those tests run one at a time in this process.
            CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
                test();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = ui;
            }
        }

        [Fact]
        public void SpanishSystemShowsTheLevelLabelCollectorOfferAndShareMessageInSpanish() => InCulture("es-ES", () =>
        {
            using var game = new Game();
            game.Save.hasPlayTutorial = true;
            // hasPlayTutorial is set so that Play leads to the world map instead of the tutorial
            // scene.
            game.Run("click ShareImage", "wait 0.5", "click Play", "wait 1");
            Assert.Contains("CollectorInfo  \"Consigue el nuevo mundo y mucho más con el paquete coleccionista por $6.99\"", game.Show());

            game.Run("click World1", "wait 1.5", "click Level1", "wait 0.5");
            Assert.Contains("LevelNumber  \"Nivel 1\"", game.Show());
            Assert.Contains("[share] text: Cambio de color", game.Output);
            Assert.DoesNotContain("No localized text", game.Output);
        });

        [Fact]
        public void CatalanAndBasqueGetSpanishAndOtherLanguagesEnglish()
        {
            foreach (var (culture, label) in new[] { ("ca-ES", "Nivel"), ("eu-ES", "Nivel"), ("fr-FR", "Level") })
                InCulture(culture, () =>
                {
                    using var game = new Game(toMenu: false);
                    // The lookup of ficha_level needs only the LocalizationManager that the new
                    // session already holds, so the menu is never awaited.
                    Assert.Equal(label, Game.Find<LocalizationManager>().GetLocalizedValue("ficha_level"));
                });
        }
    }
}
