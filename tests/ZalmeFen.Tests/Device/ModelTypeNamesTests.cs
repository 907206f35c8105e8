/*
 * Tests the static ModelTypeNames registry against the shipped configuration. It checks the
 * PO2BOpen list of records to open and saving settings under the motion configure folder, then
 * reads them back through SerializeUnit with SettingTypes. It also checks that a file that is not
 * a configuration is rejected.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class ModelTypeNamesTests
    {
        [Fact]
        public void TheShippedConfigurationLoadsEveryConfiguredDevice()
        {
            var pos = ModelTypeNames.PO2BOpen;

            // Single throws unless exactly one record has the category DemoCard, so the shipped
            // list must hold one such card, with axes X, Y, Z and V in that order.
            var card = Assert.IsType<AxisCardPO>(pos.Single(p => p.CategoryName == "DemoCard"));
            Assert.Equal(new[] { "X", "Y", "Z", "V" }, card.ListAxisCardParaPO.Select(a => a.AxisName));
            Assert.Equal(new[] { "DemoCamera", "DemoCard", "DemoIO", "DemoLaser", "DemoLight", "DemoOpcUnit" }, pos.Select(p => p.CategoryName).OrderBy(n => n));
            // Each record's ConfigPath is expected to be its own type name plus ".xml", for
            // example AxisCardPO.xml for the card record.
            Assert.All(pos, p => Assert.Equal(p.GetType().Name + ".xml", p.ConfigPath));
        }

        [Fact]
        public void SettingsAreSavedUnderTheMotionFolderAndReadBack()
        {
            // The test relies on GetCameraSettingPO returning a setting that SaveSetting will
            // write out, since the exposure of 42 is found in the saved file under the ID
            // "saved-camera".
            var setting = new CameraPO { ID = "saved-camera" }.GetCameraSettingPO();
            setting.Exposure = 42;

            ModelTypeNames.SaveSetting();

            var path = Path.Combine(PathHelper.G_MotionConfigurePath, "CameraSettingPO.xml");
            var read = SerializeUnit<List<PersistenceObject>>.Read_Base(ModelTypeNames.SettingTypes, path);
            Assert.Equal(42, read.OfType<CameraSettingPO>().Single(s => s.ID == "saved-camera").Exposure);
        }

        [Fact]
        public void AFileThatIsNoConfigurationAddsNothing()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "not xml");

            // Text that is not XML makes Read_Base return null rather than throw. AddItem returns
            // false both for that file and for a path that does not exist.
            Assert.Null(SerializeUnit<List<PersistenceObject>>.Read_Base(ModelTypeNames.Types, path));
            Assert.False(ModelTypeNames.AddItem(path));
            Assert.False(ModelTypeNames.AddItem(path + ".missing"));
        }
    }
}
