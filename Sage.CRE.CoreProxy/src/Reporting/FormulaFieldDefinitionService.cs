/*
 * Exposes a formula field definition's name, formula text and value type over WCF, finding each
 * object by its GUID string with GetObject. Name and value type are read-only here; only the text
 * has a setter. Exceptions go to Exceptions.ThrowFaultException with the GUID, plus the new text
 * in SetText.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// One shared instance, with calls served one at a time.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Single,
		UseSynchronizationContext = true)]
	public class FormulaFieldDefinitionService : ServiceBase<FormulaFieldDefinitionService, IFormulaFieldDefinition>, IFormulaFieldDefinitionService
	{
		public FormulaFieldDefinitionService()
		{
		}

		public string GetName(string strFormulaFieldDefinitionGUID)
		{
			try
			{
				return GetObject(strFormulaFieldDefinitionGUID).Name;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strFormulaFieldDefinitionGUID);
			}
			return null;
		}

		public void SetText(string strFormulaFieldDefinitionGUID, string strText)
		{
			try
			{
                GetObject(strFormulaFieldDefinitionGUID).Text = strText;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strFormulaFieldDefinitionGUID, new object[] { strText });
			}
		}
		public string GetText(string strFormulaFieldDefinitionGUID)
		{
			try
			{
				return GetObject(strFormulaFieldDefinitionGUID).Text;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strFormulaFieldDefinitionGUID);
			}
			return null;
		}
		public FieldValueType GetValueType(string strFormulaFieldDefinitionGUID)
		{
			try
			{
				return GetObject(strFormulaFieldDefinitionGUID).ValueType;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strFormulaFieldDefinitionGUID);
			}
			// default(FieldValueType) is the enum's zero value, returned only if
			// ThrowFaultException returns.
			return default(FieldValueType);
		}
	}
}
