/*
 * Names attributes by id. Any id value (an int, a short, an enum member or a numeric string) goes
 * into a generic holder that keeps it as given and turns it into a short attribute id only when
 * AttributeId is read. Through the IAttributeIdHolder interface, CommonUtils.GetName passes that
 * short to eaid.GetMCName to get the attribute name. The two-letter classes add no behaviour of
 * their own.
 */
namespace RenroTo.Utils
{
    /// <summary>
    /// Holds the attribute id whose name CommonUtils.GetName looks up.
    /// </summary>
    public interface IAttributeIdHolder
    {
        /// <summary>
        /// GetName takes the attribute name from this id alone, so two holders with the same id
        /// give the same name.
        /// </summary>
        short AttributeId { get; }
    }

    /// <summary> Attribute id holders; each names one attribute by its id. </summary>
    public class AttributeIdHolder<T> : IAttributeIdHolder
    {
        /// <summary>
        /// The id is stored unchanged and not checked here; a value that cannot become a short
        /// fails only later, when AttributeId is read.
        /// </summary>
        public AttributeIdHolder(T id)
        {
            Id = id;
        }

        public T Id { get; }

        /// <summary>
        /// Converted again on each read: 12 gives 12 and an enum member gives its underlying
        /// number, while 40000 throws OverflowException and a null reference id gives 0.
        /// </summary>
        public short AttributeId => System.Convert.ToInt16(Id);
    }

    /// <summary>
    /// This class and every class below only pass id on to the base constructor, so they act
    /// exactly like AttributeIdHolder&lt;T&gt; and differ only in type.
    /// </summary>
    public class ai<T> : AttributeIdHolder<T>
    {
        public ai(T id) : base(id) { }
    }

    public class am<T> : AttributeIdHolder<T>
    {
        public am(T id) : base(id) { }
    }

    public class an<T> : AttributeIdHolder<T>
    {
        public an(T id) : base(id) { }
    }

    public class ao<T> : AttributeIdHolder<T>
    {
        public ao(T id) : base(id) { }
    }

    public class ap<T> : AttributeIdHolder<T>
    {
        public ap(T id) : base(id) { }
    }

    public class aq<T> : AttributeIdHolder<T>
    {
        public aq(T id) : base(id) { }
    }

    public class ar<T> : AttributeIdHolder<T>
    {
        public ar(T id) : base(id) { }
    }

    public class at<T> : AttributeIdHolder<T>
    {
        public at(T id) : base(id) { }
    }

    public class au<T> : AttributeIdHolder<T>
    {
        public au(T id) : base(id) { }
    }

    public class av<T> : AttributeIdHolder<T>
    {
        public av(T id) : base(id) { }
    }

    public class aw<T> : AttributeIdHolder<T>
    {
        public aw(T id) : base(id) { }
    }

    public class ba<T> : AttributeIdHolder<T>
    {
        public ba(T id) : base(id) { }
    }

    public class bc<T> : AttributeIdHolder<T>
    {
        public bc(T id) : base(id) { }
    }

    public class cw<T> : AttributeIdHolder<T>
    {
        public cw(T id) : base(id) { }
    }

    public class cx<T> : AttributeIdHolder<T>
    {
        public cx(T id) : base(id) { }
    }

    public class cy<T> : AttributeIdHolder<T>
    {
        public cy(T id) : base(id) { }
    }

    public class cz<T> : AttributeIdHolder<T>
    {
        public cz(T id) : base(id) { }
    }

    public class da<T> : AttributeIdHolder<T>
    {
        public da(T id) : base(id) { }
    }

    public class db<T> : AttributeIdHolder<T>
    {
        public db(T id) : base(id) { }
    }

    public class dc<T> : AttributeIdHolder<T>
    {
        public dc(T id) : base(id) { }
    }

    public class dd<T> : AttributeIdHolder<T>
    {
        public dd(T id) : base(id) { }
    }

    public class de<T> : AttributeIdHolder<T>
    {
        public de(T id) : base(id) { }
    }

    public class df<T> : AttributeIdHolder<T>
    {
        public df(T id) : base(id) { }
    }

    public class dg<T> : AttributeIdHolder<T>
    {
        public dg(T id) : base(id) { }
    }

    public class dh<T> : AttributeIdHolder<T>
    {
        public dh(T id) : base(id) { }
    }

    public class r<T> : AttributeIdHolder<T>
    {
        public r(T id) : base(id) { }
    }

    public class z<T> : AttributeIdHolder<T>
    {
        public z(T id) : base(id) { }
    }
}
