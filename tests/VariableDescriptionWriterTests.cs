/*
 * Checks end to end that a writer obtained through the handler writes the expected MODULE body to
 * disk. The test class acts as both the big-endian target platform and the A2L file descriptor, so
 * it is passed twice to the factory.
 */
using System.IO;
using torneTec.Veos.Common.Components.VariableDescriptionHandler;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using Xunit;

namespace VariableDescriptionHandlerTests
{
    public class VariableDescriptionWriterTests : ITargetPlatform, IVariableDescriptionFileDescriptor
    {
        public bool IsBigEndian => true;
        public VariableDescriptionType VariableDescriptionType => VariableDescriptionType.A2L;

        [Fact]
        public void CreateResultWritesA2L()
        {
            IVariableDescriptionWriter writer = new VariableDescriptionHandler().CreateVariableDescriptionWriter(this, this);
            writer.VariableDescriptionTree.Add(new Variable("speed", "FLOAT64_IEEE", 0x1A2B));
            writer.VariableDescriptionTree.Add(new Variable("gear", "UBYTE", 16));
            // Echoing each section name in angle brackets shows exactly where each of the three
            // hooks lands in the output.
            writer.AddCustomVariableSection += customVariableSection => $"<{customVariableSection}>";
            // The relative path writes to and reads from the current working directory.
            writer.CreateResult("model.a2l");
            // Contains is used instead of equality, so the ASAP2_VERSION and PROJECT lines around
            // the module body are not checked.
            Assert.Contains("""
            /begin MODULE model ""
            <A2Ml>
            /begin MOD_COMMON "" BYTE_ORDER MSB_FIRST /end MOD_COMMON
            /begin MOD_PAR ""
            <MemorySegment>
            /end MOD_PAR
            <IfDataXcp>
            /begin MEASUREMENT speed "" FLOAT64_IEEE NO_COMPU_METHOD 0 0 0 0 ECU_ADDRESS 0x1A2B /end MEASUREMENT
            /begin MEASUREMENT gear "" UBYTE NO_COMPU_METHOD 0 0 0 0 ECU_ADDRESS 0x10 /end MEASUREMENT
            """, File.ReadAllText("model.a2l"));
        }
    }
}
