using System;
using System.Collections.Generic;
using System.Linq;
using GameUtilities.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Map;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    public class ContentTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public ContentTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void BuiltContentHoldsWhatTheCodeAsksFor()
        {
            // The fixture ran LoadContent; Start New Game runs the map designer over the tiles.
            game.Press(Keys.Enter);
            game.Frames(60);
            game.Press(Keys.Enter);
            game.Frames(60);
            ContentManager content = game.Game.Content;
            var tiles = content.Load<Dictionary<string, TileData>>("TileData");
            var minerals = content.Load<Dictionary<string, MineralData>>("MineralData");
            var tasks = content.Load<Dictionary<string, TaskData>>("TaskData");

            // Every task's reward, as finishing it would give it, builds its tiles by name.
            var rewards = game.Get<RewardManager>("rewardManager");
            foreach (string key in tasks.Keys)
            {
                rewards.AccomplishReward(key);
            }

            // The designer swaps Magma and BigRock for their numbered variants.
            Assert.All(content.Load<MapLevelData[]>("MapData").SelectMany(level => level.ObjectsInLevel),
                o => Assert.True(tiles.ContainsKey(o.Name) || tiles.ContainsKey(o.Name + "1"), o.Name));

            // A mined tile of the Mineral group is sold, gauged and shown by its name.
            var mineralTexts = GameFixture.Field<Dictionary<string, Texture2D>>(game.Get<MineMap>("map"), "mineralText", "textureDic");
            Assert.All(tiles.Values.Where(t => t.Group == "Mineral"), t =>
            {
                Assert.Contains(t.Name, minerals.Keys);
                Assert.Contains(t.Name, mineralTexts.Keys);
            });
            Assert.All(tasks.Values.SelectMany(t => t.TaskRequirements), r => Assert.True(r.Key == "Money" || minerals.ContainsKey(r.Key), r.Key));

            Assert.Equal(Enum.GetValues<InputCommands>(), content.Load<Dictionary<InputCommands, KeyList>>("InputLibrary").Keys.Order());
        }
    }
}
