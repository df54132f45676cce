/*
 * Parses a table of contents into a list of entries, each describing one memory bank: attribute,
 * MPC id and version, length and base address. The data is cut into consecutive 6-byte records,
 * and each entry keeps its position as MemoryIndex. The byte constructor passes the data to
 * CrcValidator first, then parses it.
 */
using System;
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class TableOfContent : CrcValidator
    {
        private List<TocEntry> contentTable;

        public TableOfContent()
        {
            contentTable = new List<TocEntry>();
        }

        public TableOfContent(ByteArray data)
            : base(data)
        {
            InterpretData(data);
        }

        public List<TocEntry> ContentTable => contentTable;

        public int TocEntrySize => 6;

        /* Start address of Table of Content */
        public int TOCStartAddress => 0x14; // 20

        /// <summary>
        /// Only whole records count: 20 bytes give 3 entries and the last 2 bytes are ignored. The
        /// list is created here, so the byte constructor needs no other initialization.
        /// </summary>
        private void InterpretData(ByteArray data)
        {
            var itemCount = data.Count / TocEntrySize;
            contentTable = new List<TocEntry>(itemCount);
            for (var i = 0; i < itemCount; i++)
            {
                contentTable.Add(GetTocEntry(data, i * TocEntrySize, i));
            }
        }

        /// <summary>
        /// The base address is a big-endian ushort in bytes 4-5 of the record, e.g. 01 20 gives
        /// 0x0120 = 288.
        /// </summary>
        private TocEntry GetTocEntry(ByteArray data, int startIndex, int memoryIndex)
        {
            return new TocEntry
            {
                MemoryIndex = memoryIndex,
                MBAttribute = data[startIndex],
                MpcId = data[startIndex + 1],
                MpcVersion = data[startIndex + 2],
                MbLength = data[startIndex + 3],
                MbBaseAddress = data.GetUshort(startIndex + 4),
            };
        }

        public class TocEntry
        {
            // Order of Memory bank within Tag's memory
            public int MemoryIndex { get; set; }

            public byte MBAttribute { get; set; }

            public byte MpcId { get; set; }

            public byte MpcVersion { get; set; }

            public byte MbLength { get; set; }

            public ushort MbBaseAddress { get; set; }

            public override string ToString()
            {
                return string.Format("Memory bank Number={0} Id={1} Version={2} Length={3}, Address={4}", MBAttribute, MpcId, MpcVersion, MbLength, MbBaseAddress);
            }
        }
    }
}
