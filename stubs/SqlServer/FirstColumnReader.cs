// Заменитель SQL Server (stand-in): читатель результата, который, как SqlDataReader, по имени столбца отдаёт первый
// из одноимённых столбцов (SELECT * из соединения таблиц); читатель SQLite отдаёт последний. Нет столбца —
// IndexOutOfRangeException, как у SqlDataReader: EF пропускает такие свойства классов, не входящих в модель.
using System;
using System.Collections;
using System.Data.Common;

namespace SqlServerStandIn
{
    internal class FirstColumnReader : DbDataReader
    {
        private readonly DbDataReader _reader;

        public FirstColumnReader(DbDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// SqlDataReader.GetOrdinal first looks for a column whose name matches in exact case and
        /// only then ignores case, but this stub takes the first column matching while ignoring
        /// case, so with columns Code then CODE a request for CODE gets Code here but CODE from
        /// SqlDataReader.
        /// </summary>
        public override int GetOrdinal(string name)
        {
            for (var i = 0; i < _reader.FieldCount; i++)
                if (string.Equals(_reader.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        public override object this[string name] => GetValue(GetOrdinal(name));
        public override object this[int ordinal] => _reader[ordinal];
        public override int Depth => _reader.Depth;
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override bool GetBoolean(int ordinal) => _reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _reader.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override Type GetFieldType(int ordinal) => _reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => _reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => _reader.GetName(ordinal);
        public override string GetString(int ordinal) => _reader.GetString(ordinal);
        public override object GetValue(int ordinal) => _reader.GetValue(ordinal);
        public override int GetValues(object[] values) => _reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);
        public override bool NextResult() => _reader.NextResult();
        public override bool Read() => _reader.Read();
        public override void Close() => _reader.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reader.Dispose();
            base.Dispose(disposing);
        }
    }
}
