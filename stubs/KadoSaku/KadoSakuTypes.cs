// Plain stand-in for the KadoSaku rewards platform's API types (KadoSaku.Api, KadoSaku.Api.Types), written from the game's
// calls; not the SDK's code.
using System.Collections.Generic;
using KadoSaku.Api.Types;

namespace KadoSaku.Api.Types
{
	public class KadoSakuError
	{
		public int Code { get; private set; }
		public string Message { get; private set; }
		internal KadoSakuError(int code, string message) { Code = code; Message = message; }
	}

	public interface IAchievementModel
	{
		string Id { get; }
		string Name { get; }
		IList<IAchievementActionModel> AchievementActionList { get; }
	}

	public interface IAchievementActionModel
	{
		IPointModel ReceivedPoint { get; }
	}

	public interface IPointModel
	{
		int Point { get; }
	}

	public interface IMailModel
	{
		string Title { get; }
		string CustomData { get; }
	}

	// The stand-in server's records (built by KSServer.AddAchievement / AddMail).
	internal class AchievementModel : IAchievementModel, IAchievementActionModel, IPointModel
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public int Point { get; set; }
		public IPointModel ReceivedPoint { get { return this; } }
		public IList<IAchievementActionModel> AchievementActionList { get { return new List<IAchievementActionModel> { this }; } }
	}

	internal class MailModel : IMailModel
	{
		public string Title { get; set; }
		public string CustomData { get; set; }
	}
}

namespace KadoSaku.Api
{
	public delegate void KadoSakuDelegate<T>(T result);

	public interface IActionResult
	{
		bool IsSuccess { get; }
		KadoSakuError Error { get; }
	}

	public interface IAchievementListResult
	{
		KadoSakuError Error { get; }
		IList<IAchievementModel> AchievementList { get; }
	}

	public interface IAchievementTransactionResult
	{
		KadoSakuError Error { get; }
	}

	public interface IMailResult
	{
		KadoSakuError Error { get; }
		IList<IMailModel> Mails { get; }
	}

	public interface IPlayerProfileResult
	{
		KadoSakuError Error { get; }
		int Credits { get; }
	}

	// One answer type for every call; IsSuccess is "no error".
	internal class KSResult : IActionResult, IAchievementListResult, IAchievementTransactionResult, IMailResult, IPlayerProfileResult
	{
		public KadoSakuError Error { get; set; }
		public bool IsSuccess { get { return Error == null; } }
		public IList<IAchievementModel> AchievementList { get; set; }
		public IList<IMailModel> Mails { get; set; }
		public int Credits { get; set; }

		public static KSResult Ok() { return new KSResult(); }
		public static KSResult Fail(int code, string message) { return new KSResult { Error = new KadoSakuError(code, message) }; }
	}
}
