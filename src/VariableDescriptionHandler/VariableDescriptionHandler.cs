/*
 * Builds writers that turn a list of variables into A2L text files. The handler reads the
 * description type from a file descriptor and creates a writer that keeps that type and the target
 * platform. Callers fill VariableDescriptionTree, may subscribe to AddCustomVariableSection, then
 * call CreateResult to write the file.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderTypes.Build;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;

namespace torneTec.Veos.Common.Components.VariableDescriptionHandler
{
    public class VariableDescriptionHandler : IVariableDescriptionHandler
    {
        public IVariableDescriptionWriter CreateVariableDescriptionWriter(VariableDescriptionType variableDescriptionType, ITargetPlatform targetPlatform)
        {
            return new VariableDescriptionWriter(variableDescriptionType, targetPlatform);
        }

        public IVariableDescriptionWriter CreateVariableDescriptionWriter(IVariableDescriptionFileDescriptor variableDescriptionFileDescriptor, ITargetPlatform targetPlatform)
        {
            return CreateVariableDescriptionWriter(variableDescriptionFileDescriptor.VariableDescriptionType, targetPlatform);
        }
    }

    /// <summary>
    /// The primary-constructor parameter targetPlatform is captured, so its IsBigEndian value is
    /// read when CreateResult runs, not when the writer is created.
    /// </summary>
    internal class VariableDescriptionWriter(VariableDescriptionType variableDescriptionType, ITargetPlatform targetPlatform) : IVariableDescriptionWriter
    {
        /// <summary>
        /// Called once for each of three fixed points in the output. With no subscriber the
        /// null-conditional call gives null, which interpolates as an empty line. With several
        /// subscribers, only the last handler's return value is used.
        /// </summary>
        public event Func<CustomVariableSection, string> AddCustomVariableSection;

        public IBuildResult BuildResult { get; set; }
        /// <summary>
        /// Each writer starts with its own empty list. If it is still empty at write time, no
        /// MEASUREMENT blocks are written and /end MODULE follows the IfDataXcp line directly.
        /// </summary>
        public IVariableDescription VariableDescriptionTree { get; } = new VariableDescription();
        public VariableDescriptionType VariableDescriptionType { get; } = variableDescriptionType;

        public void CreateResult(string filename)
        {
            CreateResult(VariableDescriptionType, filename);
        }

        public void CreateResult(VariableDescriptionType variableDescriptionType, string filename)
        {
            // The file name without its folder and extension names both the PROJECT and the
            // MODULE, so "model.a2l" gives "model".
            string name = Path.GetFileNameWithoutExtension(filename);
            // Each variable becomes one line ending in a newline, with its address in uppercase
            // hex. For example, 0x1A2B prints as 0x1A2B and 16 prints as 0x10. The trailing
            // newline puts /end MODULE on its own line after the last block.
            string measurements = string.Concat(VariableDescriptionTree.Select(variable => $"/begin MEASUREMENT {variable.Name} \"\" {variable.DataType} NO_COMPU_METHOD 0 0 0 0 ECU_ADDRESS 0x{variable.Address:X} /end MEASUREMENT\n"));
            // The raw literal strips the indentation of its closing quotes from every line, so the
            // file starts at column zero. BYTE_ORDER is MSB_FIRST for big-endian targets and
            // MSB_LAST otherwise.
            File.WriteAllText(filename, $"""
            ASAP2_VERSION 1 71
            /begin PROJECT {name} ""
            /begin MODULE {name} ""
            {AddCustomVariableSection?.Invoke(CustomVariableSection.A2Ml)}
            /begin MOD_COMMON "" BYTE_ORDER {(targetPlatform.IsBigEndian ? "MSB_FIRST" : "MSB_LAST")} /end MOD_COMMON
            /begin MOD_PAR ""
            {AddCustomVariableSection?.Invoke(CustomVariableSection.MemorySegment)}
            /end MOD_PAR
            {AddCustomVariableSection?.Invoke(CustomVariableSection.IfDataXcp)}
            {measurements}/end MODULE
            /end PROJECT
            """);
        }
    }
}
