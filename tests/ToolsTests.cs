/*
 * Covers developer tooling and supporting data types. These are the save migration on a version
 * change, the save debugger that only debug builds offer, the editor-scene launch with its markers
 * and keys, entity lookup by ID through EntityManagerSO and GridSettings, and a Grid room's create
 * and destroy cycle. Several tests use Restart with new flags to see what a relaunch does with the
 * state the previous session left behind.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void ASaveFromAnotherVersionUnlocksTheBoughtAndCompletedLevelsPlusTwoAlongTheChainOnce()
        {
            using var first = new Game();
            LevelObject[] levels = Game.Find<GameManager>().levelObjects;
            // The setup marks level 1 complete, level 2 unlocked and one level bought, which are
            // the inputs the version migration reads.
            levels[1].Percentaje = 1;
            levels[2].unlocked = true;
            first.Save.levelsBuyed = 1;

            Game second = first.Restart(version: "2.0");
            levels = Game.Find<GameManager>().levelObjects;
            // Unlocking must reach index 6 and stop there: index 7 stays locked.
            Assert.True(levels[6].unlocked);
            Assert.False(levels[7].unlocked);
            // The migration uses up the bought count, which is reset to 0.
            Assert.Equal(0, second.Save.levelsBuyed);

            // A second restart under the same version must not unlock further, so the migration
            // runs only once.
            second.Restart(version: "2.0");
            Assert.False(Game.Find<GameManager>().levelObjects[7].unlocked);
        }

        [Fact]
        public void TheSaveDebuggerOfADebugBuildListsTheSaveAndWritesAnEditedValue()
        {
            // A release build must not offer the save debugger.
            using (var release = new Game())
                Assert.Null(Game.Active("OpenSaveDebugger"));

            using var game = new Game(debugBuild: true);
            // The edits include a non-numeric value for NumJumps and an empty one for PlayTime.
            // Only the two valid numeric edits are asserted to persist.
            game.Run("click OpenSaveDebugger", "type NumGems 1234", "type NumJumps x", "type PlayTime", "type levelsBuyed 3", "click SaveLocal");
            Assert.Contains("\"hasPlayTutorial\"", game.Show());
            // The restart reads back the values written by SaveLocal.
            Game again = game.Restart(debugBuild: true);
            Assert.Equal(1234, again.Save.NumGems);
            Assert.Equal(3, again.Save.levelsBuyed);
        }

        [Fact]
        public void TheEditorPlaysALevelAtOnceFromTheDebugCheckpointAndDropsAndClearsMarkers()
        {
            // editorScene starts straight in 11_Heaven in the Game state, without going through
            // the menus.
            using var game = new Game(editorScene: "11_Heaven", debugBuild: true);
            game.Run("wait 1.2");
            Assert.Contains("scene 11_Heaven | state Game", game.Show());
            Assert.Contains("fps)", game.Show());
            // After 1.2 seconds the player's x must lie between 33 and 35, the position expected
            // from the debug checkpoint.
            Assert.InRange(Game.Player.transform.position.x, 33, 35);

            game.Run("key Space", "wait 0.1", "key P", "wait 0.1", "key O", "wait 0.1");
            // The three keys leave three children under Markers, one of them a JumpMarker clone,
            // and R then removes all of them.
            Assert.Equal(3, Game.Active("Markers").transform.childCount);
            Assert.NotNull(Game.Active("JumpMarker(Clone)"));
            game.Run("key R", "wait 0.1");
            Assert.Equal(0, Game.Active("Markers").transform.childCount);
        }

        [Fact]
        public void EntityLookUpsFindAnEntityByItsIdAndLogAMiss()
        {
            using var game = new Game(toMenu: false);
            // Builds the lookup chain by hand: an entity inside a group inside a manager, and a
            // GridGroup inside GridSettings pointing at that same group.
            EntitySO spike = ScriptableObject.CreateInstance<EntitySO>();
            spike.ID = "spike";
            EntityGroupSO hazards = ScriptableObject.CreateInstance<EntityGroupSO>();
            hazards.groupID = "hazards";
            hazards.entityObjects.Add(spike);
            EntityManagerSO manager = ScriptableObject.CreateInstance<EntityManagerSO>();
            manager.entityGroups.Add(hazards);
            GridGroup group = ScriptableObject.CreateInstance<GridGroup>();
            group.groupName = "hazards";
            group.entities = hazards;
            GridSettings settings = ScriptableObject.CreateInstance<GridSettings>();
            settings.groups.Add(group);

            Assert.Same(spike, manager.GetEntity("spike"));
            Assert.Same(spike, settings.GetEntity("spike"));
            Assert.Same(hazards, manager.GetGroup("hazards"));
            // A missing ID returns null and logs a not-found line, and the group lookup above logs
            // no group message.
            Assert.Null(manager.GetEntity("gem"));
            Assert.Contains("EM - Entity Object with ID: gem NOT FOUND!", game.Output);
            Assert.DoesNotContain("EG - Entity Group", game.Output);
        }

        [Fact]
        public void ARoomStartsWithOneVariantAndIsDestroyedWithItsItems()
        {
            using var game = new Game(toMenu: false);
            Grid grid = new GameObject("Grid").AddComponent<Grid>();
            // CreateRoom sets roomGenerated and starts with a single variant.
            grid.CreateRoom();
            Assert.True(grid.roomGenerated);
            Assert.Single(grid.variants);

            GameObject item = new GameObject("Item");
            grid.variantsItems.Add(new VariantItem(item, "spike", "hazards", 1, 2, "hazards", 0));
            grid.DestroyRoom();
            // Unity's overloaded equality makes a destroyed object compare equal to null, so this
            // shows DestroyRoom destroyed the item it was tracking.
            Assert.True(item == null);
            Assert.Empty(grid.variantsItems);
            Assert.False(grid.roomGenerated);
        }
    }
}
