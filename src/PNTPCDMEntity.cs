/*
 * Holds one row of the PNTPCDM table as plain get/set properties, each tied to its column by an
 * AttributeMapping attribute. The data layer fills and reads these properties; the class itself
 * checks nothing and converts nothing. The tests show the other classes setting the add and change
 * stamps and the security codes when they write a row.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One row of PNTPCDM, the part-type code register, as the data layer reads and writes it.
    /// </summary>
    public class PNTPCDMEntity : EntityObject
    {
        /// <summary>
        /// Every string field starts as an empty string rather than null, so a new entity can be
        /// read before anything is set.
        /// </summary>
        private string _PN_TP_CODE = "";
        private string _PN_TP_NAME01 = "";
        private string _PN_TP_RMKS = "";
        /// <summary>
        /// An entity that has not been loaded or stamped holds DateTime.MinValue in both date
        /// fields, not a null date.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        private string _ZADD_USER = "";
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        private string _ZCHG_USER = "";
        /// <summary>
        /// After AddNew the tests find the logon's ID in ZSECURITY_CODE1, so these six fields are
        /// set by the business object, not by the user.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        private string _ZSECURITY_CODE2 = "";
        private string _ZSECURITY_CODE3 = "";
        private string _ZSECURITY_CODE4 = "";
        private string _ZSECURITY_CODE5 = "";
        private string _ZSECURITY_CODE6 = "";
        /// <summary>
        /// This field defaults to 0. The tests store rows at 50 by default and use a row at 60 to
        /// show that a logon's data right hides rows whose value is higher than its own.
        /// </summary>
        private int _ZSECURITY_RIGHT = 0;

        public PNTPCDMEntity()
            : base()
        {
        }

        /// <summary>
        /// The column comes from this attribute, not from the property name. Every attribute in
        /// this class names the same table, so a new column needs both a property and a matching
        /// attribute.
        /// </summary>
        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "PN_TP_CODE")]
        public string PN_TP_CODE
        {
            get { return _PN_TP_CODE; }
            set { _PN_TP_CODE = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "PN_TP_NAME01")]
        public string PN_TP_NAME01
        {
            get { return _PN_TP_NAME01; }
            set { _PN_TP_NAME01 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "PN_TP_RMKS")]
        public string PN_TP_RMKS
        {
            get { return _PN_TP_RMKS; }
            set { _PN_TP_RMKS = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }
}
