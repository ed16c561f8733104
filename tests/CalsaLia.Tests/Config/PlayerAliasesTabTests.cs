/*
 * Checks that the aliases tab's Save writes its dirty alias view models into the Repository of
 * PlayerAlias that is registered in Workflow. Each alias is then found by its id through
 * GetEntity, including an alias with no players.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Config
{
    [Collection("Settings")]
    public class PlayerAliasesTabTests : IDisposable
    {
        /// <summary>
        /// This class does not set SingleFileObject.Directory. The repository is given explicit
        /// folders under this temporary directory instead, and Dispose removes them.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-aliases-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The aliases tab: an alias made and saved there is found in the aliases' repository that the player dialog
        // and range research read.
        [Fact]
        public void AnAliasSavedOnTheAliasesTabIsFoundWhereTheOthersLook()
        {
            Stats.ProtoUnderMono.AddSavedEntities();
            // The repository is registered before the tab is created and saved.
            Workflow.RegisterInstance(new Repository<PlayerAlias>(new SaveLoadObjectProto(), Path.Combine(directory, "Aliases"), ".alias", Path.Combine(directory, "Bin")));
            var tab = new ConfigPlayerAliasesViewModel();
            var alias = new PlayerAlias { Name = "Regs", Id = IdHelper.GenerateUniqueId() };
            // IsDirty is set so that Save writes this alias.
            tab.Aliases.Add(new PlayerAliasViewModel(alias) { IsDirty = true });
            tab.Aliases.Single().Players.Add("Hero".ToNicknameRoom(Rooms.PokerStars));
            var empty = new PlayerAlias { Name = "No players yet", Id = IdHelper.GenerateUniqueId() };
            tab.Aliases.Add(new PlayerAliasViewModel(empty) { IsDirty = true });

            tab.Save();

            // The null-conditional makes a missing alias fail the assertion with null instead of
            // throwing.
            Assert.Equal("Regs", alias.Id.GetEntity<PlayerAlias>()?.Name);
            Assert.Equal("No players yet", empty.Id.GetEntity<PlayerAlias>()?.Name);
        }
    }
}
