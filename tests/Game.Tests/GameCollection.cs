using Xunit;

// The game's engine, singletons and statics are shared: its tests run one at a time.
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }
