// Stand-ins for namespaces the game's scripts import but use nothing from (PathologicalGames, Cold, DG.Tweening.Core,
// CodeStage.AntiCheat.Storage). A namespace with no types exists only in the compilation that declares it, so this
// file is compiled with the game.
namespace PathologicalGames { }
namespace Cold { }
namespace DG.Tweening.Core { }
namespace CodeStage.AntiCheat.Storage { }
