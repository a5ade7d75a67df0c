// Stand-in for fo-dicom's Dicom.DicomDataset, DicomItem, DicomElement, DicomSequence and DicomException:
// a dataset holds its elements by tag; element values are kept as DICOM strings (dates as yyyyMMdd,
// times as HHmmss), binary elements (pixel data) as bytes, sequences as lists of datasets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dicom
{
    /// <summary>
    /// DicomException is the only exception type here; missing tags, duplicate tags and misfitting
    /// frames all throw it directly.
    /// </summary>
    public class DicomException : Exception
    {
        public DicomException(string message) : base(message) { }
    }

    public abstract class DicomItem
    {
        public DicomTag Tag { get; }

        protected DicomItem(DicomTag tag) { Tag = tag; }
    }

    public class DicomElement : DicomItem
    {
        public string[] Values { get; }
        public byte[] Bytes { get; }

        public DicomElement(DicomTag tag, string[] values) : base(tag) { Values = values; }
        public DicomElement(DicomTag tag, byte[] bytes) : base(tag) { Bytes = bytes; }
    }

    public class DicomSequence : DicomItem
    {
        public List<DicomDataset> Items { get; }

        public DicomSequence(DicomTag tag, params DicomDataset[] items) : base(tag) { Items = items.ToList(); }
    }

    public class DicomDataset : IEnumerable<DicomItem>
    {
        private readonly SortedDictionary<uint, DicomItem> items = new SortedDictionary<uint, DicomItem>();

        public void Add(params DicomItem[] newItems)
        {
            foreach (DicomItem item in newItems)
            {
                if (items.ContainsKey(item.Tag.Key)) throw new DicomException($"A DicomItem with tag {item.Tag} already exists in the dataset");
                items[item.Tag.Key] = item;
            }
        }

        /// <summary>
        /// Each value becomes its DICOM string with no check against the tag's VR, while fo-dicom
        /// validates added values by default and rejects bad ones.
        /// </summary>
        public void Add<T>(DicomTag tag, params T[] values) => Add(new DicomElement(tag, values.Select(v => Format(tag, v)).ToArray()));

        public void AddOrUpdate(params DicomItem[] newItems)
        {
            foreach (DicomItem item in newItems) items[item.Tag.Key] = item;
        }

        public void AddOrUpdate<T>(DicomTag tag, params T[] values) => AddOrUpdate(new DicomElement(tag, values.Select(v => Format(tag, v)).ToArray()));

        public DicomItem GetItem(DicomTag tag) => items.TryGetValue(tag.Key, out DicomItem item) ? item : null;

        // The n-th value of the element, converted to T.
        public T Get<T>(DicomTag tag, int n)
        {
            if (!(GetItem(tag) is DicomElement element) || element.Values == null) throw new DicomException($"Tag {tag} holds no values in the dataset");
            // The stored string goes through Convert.ChangeType, so a DA or TM value read as
            // DateTime throws FormatException here, while fo-dicom parses it by VR.
            return (T)Convert.ChangeType(element.Values[n], typeof(T), CultureInfo.InvariantCulture);
        }

        private static string Format(DicomTag tag, object value)
        {
            if (value is DateTime date)
                return date.ToString(tag.VR == "DA" ? "yyyyMMdd" : tag.VR == "TM" ? "HHmmss" : "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        public IEnumerator<DicomItem> GetEnumerator() => items.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
