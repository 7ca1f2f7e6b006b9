/*
 * Drives Scene_FactoryMain's projects tab through player input. It adds a project through the info
 * dialog, then renames it with the row's edit button. After each step it checks the listed row,
 * the project's folder under the local database and the saved project category file.
 */
using System.IO;
using Assets.Scripts.Comm;
using Xunit;
using static Stage;

/// <summary>A FactoryMain job as its user runs it: the player's input reaches the handlers the scene wires in the inspector.</summary>
public class FactoryInputTests
{
    [Fact]
    public void NewProjectFromTheProjectsTabIsListedAndKeptAndItsFolderFollowsItsRename()
    {
        // Uses the factory login setup, so no statics left by an earlier test reach this one.
        FactoryJobsTests.LoggedIn();
        Assert.True(Scenes.Load("Scene_FactoryMain"));
        const string Projects = "CCMainRoot/CCMainView/projectGameObject/CCProjectsMgrView", Dialog = Projects + "/CCMainProjectInfoView/";

        string shown = Play("click " + Projects + "/onAddButtonClicked",
            "type " + Dialog + "nameInputFieldGameObject Villa", "type " + Dialog + "addressInputFieldGameObject Road 1",
            "type " + Dialog + "telephoneInputFieldGameObject 555", "click " + Dialog + "onOkButtonClicked", "show " + Projects);

        // The row text is a run of digits and dots, then a space, then the project's name.
        Assert.Matches(Projects + "/TargetGroup/Item-1 Text=\"[0-9.]+ Villa\"", shown);
        Assert.DoesNotContain(Dialog + "projectInfoDialogGameObject", shown);
        // The folder is taken before the rename so the test can later check that it was removed.
        string folder = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName();
        Assert.True(Directory.Exists(folder));
        Assert.Contains("\"Road 1\"", File.ReadAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProjectCategoryFileName));

        shown = Play("click " + Projects + "/TargetGroup/Item-1/onOperationButtonClicked",
            "click " + Projects + "/TargetGroup/Item-1/editButtonGameObject", "type " + Dialog + "nameInputFieldGameObject Villa B",
            "click " + Dialog + "onOkButtonClicked", "show " + Projects);
        Assert.Matches(Projects + "/TargetGroup/Item-1 Text=\"[0-9.]+ Villa B\"", shown);
        // The rename moves the folder: the old one is gone and the current project's new folder
        // exists.
        Assert.False(Directory.Exists(folder));
        Assert.True(Directory.Exists(VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName()));
        Assert.Contains("\"Villa B\"", File.ReadAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProjectCategoryFileName));
    }
}
