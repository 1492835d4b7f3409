using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SavedProgressTests
{
    static void StartGame(string data)
    {
        Engine.RegisterScene("Boot", () => new GameObject("GameConfig").AddComponent<GameConfig>());
        Engine.Boot(data, 1);
        Engine.LoadScene("Boot");
        Engine.Run(0.5f);
    }

    [Fact]
    public void CoinsSavedByGameConfigAreReadBackOnTheNextStart()
    {
        string data = Path.Combine(Path.GetTempPath(), "badminton-" + Guid.NewGuid().ToString("N"));
        StartGame(data);
        GameConfig.Instance.IncreaseCurrentCoins(300);
        GameConfig.Instance.RequestToSaveFile();
        Assert.True(File.Exists(Path.Combine(data, "GameConfigFile.belmerex")));

        StartGame(data);
        Assert.Equal(300, GameConfig.Instance.CurrentCoins);
        Assert.Empty(Engine.Errors);
    }
}
