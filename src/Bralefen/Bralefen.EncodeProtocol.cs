/*
 * Declares the request and result messages for two encode exchanges, each a serializable record
 * whose constructor sets every member. The plain pair sends a mode and a page kind, and its answer
 * is a result code, the kind and a page URL. The Lc pair adds a web-frame flag in both directions
 * and answers with a code string instead of a URL. Shorter constructors chain into the longest
 * one, which leaves any string that isn't given empty rather than null.
 */
using System;
using System.Linq.Expressions;

namespace Bralefen
{
	using Bralefen.Serialization;
	/// <summary>
	/// 编码--请求
	/// </summary>
	internal class EncodeRequest : Serializable
	{
		/// <summary>
		/// The parameterless form casts the raw value 0xff to EncodeMode and 0 to WebPageKind. A
		/// cast enum value does not have to match a named member.
		/// </summary>
		public EncodeRequest():this((EncodeMode)0xff,(WebPageKind)0)
		{
		}

		public EncodeRequest(EncodeMode mode, WebPageKind kind)
		{
			this.mode = mode;
			this.kind = kind;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<EncodeMode>(() => mode);
			info.AddValue<WebPageKind>(() => kind);
		}

		public EncodeMode mode { get; private set; }
		public WebPageKind kind { get; private set; }
	}

	/// <summary>
	/// 编码--结果
	/// </summary>
	public class EncodeResult : Serializable
	{
		public EncodeResult():this((UserQueryPageResult)0xff,(WebPageKind)0,string.Empty)
		{
		}

		/// <summary>
		/// Used when no URL is sent back; webPageUrl then becomes an empty string.
		/// </summary>
		public EncodeResult(UserQueryPageResult result, WebPageKind kind) : this(result, kind, string.Empty)
		{
		}

		public EncodeResult(UserQueryPageResult result, WebPageKind kind, string webPageUrl)
		{
			this.result = result;
			this.kind = kind;
			this.webPageUrl = webPageUrl;
		}

		/// <summary>
		/// Result, kind and URL are registered in this order, and the URL is a NARROW string.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<UserQueryPageResult>(() => result);
			info.AddValue<WebPageKind>(() => kind);
			info.AddValue<string>(() => webPageUrl, StringType.NARROW);
		}

		public UserQueryPageResult result { get; private set; }
		public WebPageKind kind { get; private set; }
		public string webPageUrl { get; private set; }
	}

	internal class LcEncodeRequest : Serializable
	{
		public LcEncodeRequest()
			: this((EncodeMode)0xff, (WebPageKind)0,false)
		{
		}

		public LcEncodeRequest(EncodeMode mode, WebPageKind kind, bool isWebFrame)
		{
			this.mode = mode;
			this.kind = kind;
			this.isWebFrame = isWebFrame;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<EncodeMode>(() => mode);
			info.AddValue<WebPageKind>(() => kind);
			info.AddValue<bool>(() => isWebFrame);
		}

		public EncodeMode mode { get; private set; }
		public WebPageKind kind { get; private set; }
		public bool isWebFrame { get; private set; }
	}

	/// <summary>
	/// 编码--结果
	/// </summary>
	public class LcEncodeResult : Serializable
	{
		public LcEncodeResult()
			: this((UserQueryLcEncodeResult)0xff, (WebPageKind)0, false, string.Empty)
		{
		}

		/// <summary>
		/// Same as the four-argument form, with an empty code.
		/// </summary>
		public LcEncodeResult(UserQueryLcEncodeResult result, WebPageKind kind, bool isWebFrame)
			: this(result, kind, isWebFrame, string.Empty)
		{
		}

		public LcEncodeResult(UserQueryLcEncodeResult result, WebPageKind kind, bool isWebFrame, string code)
		{
			this.result = result;
			this.kind = kind;
			this.isWebFrame = isWebFrame;
			this.code = code;
		}

		/// <summary>
		/// Members are listed in the same order as in LcEncodeRequest, with code added last.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<UserQueryLcEncodeResult>(() => result);
			info.AddValue<WebPageKind>(() => kind);
			info.AddValue<bool>(() => isWebFrame);
			info.AddValue<string>(() => code);
		}

		public UserQueryLcEncodeResult result { get; private set; }
		public WebPageKind kind { get; private set; }
		public bool isWebFrame { get; private set; }
		public string code { get; private set; }
	}
}
