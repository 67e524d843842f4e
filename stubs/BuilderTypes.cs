// Stand-in for the shared BuilderTypes and VeosTypes libraries.
using System.Collections.Generic;

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Build
{
    public interface IBuildResult;
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration
{
    public interface ITargetPlatform
    {
        bool IsBigEndian { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.IO
{
    public interface IVariableDescriptionFileDescriptor
    {
        VariableDescription.VariableDescriptionType VariableDescriptionType { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription
{
    public enum VariableDescriptionType
    {
        A2L,
    }

    public record Variable(string Name, string DataType, ulong Address);

    public interface IVariableDescription : IList<Variable>;

    public class VariableDescription : List<Variable>, IVariableDescription;
}

namespace torneTec.Veos.Common.Libraries.VeosTypes
{
    public class OffSimBaseException(string message) : System.Exception(message);
}
