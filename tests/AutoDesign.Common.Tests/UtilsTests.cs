/*
 * Checks two common utilities on real data: file backup rotation in a throwaway temp folder, and
 * JSON round trips of an exception model and application info through the data-contract and plain
 * serializers.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Utils;

namespace AutoDesign.Common.Tests;

public class UtilsTests
{
    [Fact]
    public void BackupFile_KeepsAtMostFiveRotatingCopies()
    {
        string dir = Directory.CreateTempSubdirectory("backup").FullName;
        try
        {
            string file = Path.Combine(dir, "cfg.json");
            // Seven writes, each backed up right after, are more than the five kept copies, so
            // rotation must drop the oldest.
            for (int i = 1; i <= 7; i++)
            {
                File.WriteAllText(file, $"version {i}");
                FileBackUpUtils.BackupFile(file);
            }

            var backups = Directory.GetFiles(dir, "__Backup__cfg_*.json").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "__Backup__cfg_1.json", "__Backup__cfg_2.json", "__Backup__cfg_3.json", "__Backup__cfg_4.json", "__Backup__cfg_5.json" }, backups);
            // Copy 1 holds the newest content and older copies shift up. After seven rounds,
            // copies 1 to 5 hold versions 7 down to 3, so versions 1 and 2 are gone.
            Assert.Equal("version 7", File.ReadAllText(Path.Combine(dir, "__Backup__cfg_1.json")));
            Assert.Equal("version 3", File.ReadAllText(Path.Combine(dir, "__Backup__cfg_5.json")));
        }
        finally
        {
            // The recursive delete sits in finally, so the folder and its backups go even when an
            // assertion fails.
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void SerializationUtils_RoundTripsModels()
    {
        var data = new MADExceptionData
        {
            ErrorCode = "E_TEST_CODE",
            Level = ErrorLevel.FATAL,
            FriendlyMessage = "Friendly",
            DeveloperMessage = "Developer",
            Message = "Message",
            AsString = "As string",
            ShouldLogException = true
        };

        string json = SerializationUtils.SerializeToJSONUsingDataContracts(data);
        Assert.True(SerializationUtils.IsValidJSON(json));
        var back = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADExceptionData>(json);
        Assert.Equal("E_TEST_CODE", back.ErrorCode);
        Assert.Equal(ErrorLevel.FATAL, back.Level);
        // The status fields are never set in the initializer, yet the test expects Ready for
        // logging (with ShouldLogException true) and NotSet for showing.
        Assert.Equal(HandleErrorStatus.Ready, back.LogExceptionStatus);
        Assert.Equal(HandleErrorStatus.NotSet, back.ShowExceptionStatus);

        var app = new ApplicationInfo(AppType.MAD_AUTOMATIC_DESIGN, "Title", new Version(3, 2, 1));
        Assert.True(SerializationUtils.TryDeserializeFromJSON<ApplicationInfo>(SerializationUtils.SerializeToJSON(app), out var appBack));
        Assert.Equal(new Version(3, 2, 1), appBack.Version);
        Assert.Equal(AppType.MAD_AUTOMATIC_DESIGN, appBack.Type);
        // Malformed input gives false rather than throwing.
        Assert.False(SerializationUtils.TryDeserializeFromJSON<ApplicationInfo>("{not json", out _));
    }
}
