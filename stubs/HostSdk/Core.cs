// Stand-in for the host program's SDK: the base classes and list, string and set types that the
// host's COM interfaces pass around.
using System;
using System.Collections.Generic;

namespace DXP
{
    /// <summary>Base of the host's service objects: answers which named services it offers.</summary>
    public abstract class SupportService
    {
        public bool SupportsService(string argServiceName) => SupportsServiceImpl(argServiceName);
        protected virtual bool SupportsServiceImpl(string argServiceName) => false;
    }

    public interface IInterfaceList
    {
        object Get(int argIndex);
        int GetCapacity();
        int GetCount();
        void Put(int argIndex, object argItem);
        void SetCapacity(int argNewCapacity);
        void SetCount(int argNewCount);
        void Clear();
        void Delete(int argIndex);
        void Exchange(int argIndex1, int argIndex2);
        object First();
        int IndexOf(object argItem);
        int Add(object argItem);
        void Insert(int argIndex, object argItem);
        object Last();
        int Remove(object argItem);
        void Lock();
        void Unlock();
    }

    /// <summary>The host's list of interface objects, over a plain list.</summary>
    public class InterfaceList : SupportService, IInterfaceList
    {
        private readonly List<object> items = new List<object>();
        public object Get(int argIndex) => items[argIndex];
        public int GetCapacity() => items.Capacity;
        public int GetCount() => items.Count;
        public void Put(int argIndex, object argItem) => items[argIndex] = argItem;
        public void SetCapacity(int argNewCapacity) => items.Capacity = Math.Max(argNewCapacity, items.Count);
        public void SetCount(int argNewCount)
        {
            if (argNewCount < items.Count) items.RemoveRange(argNewCount, items.Count - argNewCount);
            while (items.Count < argNewCount) items.Add(null);
        }
        public void Clear() => items.Clear();
        public void Delete(int argIndex) => items.RemoveAt(argIndex);
        public void Exchange(int argIndex1, int argIndex2) { var t = items[argIndex1]; items[argIndex1] = items[argIndex2]; items[argIndex2] = t; }
        public object First() => items.Count > 0 ? items[0] : null;
        public int IndexOf(object argItem) => items.IndexOf(argItem);
        public int Add(object argItem) { items.Add(argItem); return items.Count - 1; }
        public void Insert(int argIndex, object argItem) => items.Insert(argIndex, argItem);
        public object Last() => items.Count > 0 ? items[items.Count - 1] : null;
        public int Remove(object argItem) { int i = items.IndexOf(argItem); if (i >= 0) items.RemoveAt(i); return i; }
        public void Lock() { }
        public void Unlock() { }
    }

    public interface IWideStrings
    {
        int GetCount();
        string GetItem(int argIndex);
        int Add(string argItem);
        bool Contains(string argItem);
        int Remove(string argItem);
        void Clear();
    }

    public interface IIntegers
    {
        int GetCount();
        int GetItem(int argIndex);
        int Add(int argItem);
        bool Contains(int argItem);
        int Remove(int argItem);
        void Clear();
    }

    public interface IStrings
    {
        int GetCount();
        string GetItem(int argIndex);
        int Add(string argItem);
    }

    /// <summary>The host's string list.</summary>
    public class ADStrings : IStrings
    {
        private readonly List<string> items = new List<string>();
        public int GetCount() => items.Count;
        public string GetItem(int argIndex) => items[argIndex];
        public int Add(string argItem) { items.Add(argItem); return items.Count - 1; }
    }

    public interface IEDMS_InterfaceContainer { }

    public interface IEDMS_WideStringsList : IInterfaceList
    {
        object Internal_GetWideStrings(int argi);
    }

    public interface IEDMS_PairWideString
    {
        string GetKey();
        string GetValue();
        void SetKey(string argValue);
        void SetValue(string argValue);
    }

    public interface IEDMS_DictionaryWideString : IInterfaceList
    {
        object Internal_GetPair(int argi);
        bool TryGetValue(string argKey, out string argValue);
        object Internal_NewPair(string argKey, string argValue, out int argIndex);
        bool TryGetKey(string argValue, out string argKey);
    }

    public interface IEDMS_PairNamedInterface
    {
        string GetName();
        void SetName(string argValue);
        object Internal_GetValue();
        void SetValue(object argValue);
    }

    public interface IEDMS_NamedInterfaceList : IInterfaceList
    {
        object Internal_GetPair(int argi);
        bool TryGetValue(string argName, out IEDMS_InterfaceContainer argValue);
        object Internal_NewPair(string argName, object argValue, out int argIndex);
    }

    public static class IEDMS_DictionaryWideStringHelper
    {
        public static IEDMS_PairWideString GetPair(this IEDMS_DictionaryWideString d, int i) => d.Internal_GetPair(i) as IEDMS_PairWideString;
    }

    public static class IEDMS_PairNamedInterfaceHelper
    {
        public static IEDMS_InterfaceContainer GetValue(this IEDMS_PairNamedInterface p) => p.Internal_GetValue() as IEDMS_InterfaceContainer;
    }

    public static class IEDMS_WideStringsListHelper
    {
        public static IWideStrings GetWideStrings(this IEDMS_WideStringsList l, int i) => l.Internal_GetWideStrings(i) as IWideStrings;
    }

    /// <summary>A Delphi-style set: a set of enum values that a collection initialiser can fill.</summary>
    public class DelphiSet<T> : HashSet<T> where T : struct
    {
        public DelphiSet(params T[] values) : base(values ?? new T[0]) { }
    }

    public interface ITransportSet
    {
        int GetMask();
    }

    /// <summary>A set packed into a bit mask, for passing over COM.</summary>
    public class TransportSet : ITransportSet
    {
        private readonly int mask;
        public TransportSet(int argMask) { mask = argMask; }
        public int GetMask() => mask;
    }

    public static class SetHelper<T> where T : struct, Enum
    {
        /// <summary>Bit i stands for the enum value i; values at or above size do not fit in the mask.</summary>
        public static int GetSetMask(IEnumerable<T> set, int size)
        {
            int mask = 0;
            foreach (var v in set)
            {
                int bit = Convert.ToInt32(v);
                if (bit >= 0 && bit < size && bit < 32) mask |= 1 << bit;
            }
            return mask;
        }

        public static HashSet<T> GetEnumSet(ITransportSet set, int size)
        {
            int mask = set.GetMask();
            var result = new HashSet<T>();
            for (int bit = 0; bit < size && bit < 32; bit++)
                if ((mask & (1 << bit)) != 0) result.Add((T)Enum.ToObject(typeof(T), bit));
            return result;
        }
    }
}
