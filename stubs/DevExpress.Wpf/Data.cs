// Stand-in for the DevExpress data-layer types that the project names: sort order and unbound
// column type (DevExpress.Data), filter criteria (DevExpress.Data.Filtering) and tree node
// change kinds (DevExpress.Data.TreeList).
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending,
    }

    public enum UnboundColumnType
    {
        Bound,
        Decimal,
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator { }

    /// <summary>A column reference; prints as "[Name]".</summary>
    public class OperandProperty : CriteriaOperator
    {
        private readonly string propertyName;

        public OperandProperty(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public override string ToString() => "[" + propertyName + "]";
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    /// <summary>"Column is one of these values".</summary>
    public class InOperator : CriteriaOperator
    {
        public InOperator(string propertyName, params object[] values)
        {
            LeftOperand = new OperandProperty(propertyName);
            Operands = values.Select(v => (CriteriaOperator)new OperandValue(v)).ToList();
        }

        public CriteriaOperator LeftOperand { get; }

        public List<CriteriaOperator> Operands { get; }
    }

    /// <summary>Several criteria combined.</summary>
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(params CriteriaOperator[] operands)
        {
            Operands = operands.ToList();
        }

        public List<CriteriaOperator> Operands { get; }
    }
}

namespace DevExpress.Data.TreeList
{
    public enum NodeChangeType
    {
        Add,
        Expand,
        Collapse,
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>The namespace is named by a using line only; this type makes it exist.</summary>
    internal static class NamespaceMarker { }
}
