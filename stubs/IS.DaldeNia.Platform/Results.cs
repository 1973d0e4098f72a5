// Замена платформы производителя (IS.DaldeNia.Platform), которую получить нельзя: результаты проверки, подготовки и сохранения, параметры.
using System;
using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data.Enum;
using Newtonsoft.Json.Linq;

namespace IS.DaldeNia.Platform.BLL.Common
{
    public class ValidateResult
    {
        private readonly List<string> _errors = new List<string>();

        public bool IsValidate { get; set; }

        public string Message => string.Join(Environment.NewLine, _errors);

        public void AddError(string message, MessageType messageType = MessageType.Error)
        {
            IsValidate = false;
            _errors.Add(message);
        }

        public void Merge(ValidateResult result)
        {
            if (result != null)
            {
                IsValidate &= result.IsValidate;
                _errors.AddRange(result._errors);
            }
        }

        public ValidateResult Validate(Action<ValidateResult> action)
        {
            action(this);
            return this;
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.Infrastructure
{
    /// <summary>
    /// Результат подготовки записи к сохранению
    /// </summary>
    public class PrepareItemResult<T>
    {
        private readonly List<string> _errors = new List<string>();

        public T Item { get; set; }

        public bool IsSuccessPrepare { get; private set; } = true;

        public string Message => string.Join(Environment.NewLine, _errors);

        public List<string> Questions { get; } = new List<string>();

        public void AddError(string message)
        {
            IsSuccessPrepare = false;
            _errors.Add(message);
        }

        /// <summary>
        /// Выполняет шаг подготовки, пока подготовка успешна
        /// </summary>
        public PrepareItemResult<T> Prepare(Action<PrepareItemResult<T>> action)
        {
            if (IsSuccessPrepare)
            {
                action(this);
            }
            return this;
        }

        public void QuestionsRange(IEnumerable<string> questions)
        {
            Questions.AddRange(questions);
        }
    }

    public class ResultSave
    {
        public bool IsSaved { get; set; }

        public string Message { get; set; }

        public object Item { get; set; }

        public List<string> Questions { get; } = new List<string>();

        public void SetError(string message)
        {
            IsSaved = false;
            Message = message;
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.Param
{
    public class BaseParamValidate
    {
        public ExecuteType ExecuteType { get; set; }
    }

    /// <summary>
    /// JSON параметров запроса
    /// </summary>
    public class QueryParamDeserialize
    {
        private readonly JObject _json;

        public QueryParamDeserialize(string json)
        {
            _json = string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
        }

        public T GetObject<T>(string name)
        {
            var token = _json[name];
            return token == null || token.Type == JTokenType.Null ? default : token.ToObject<T>();
        }
    }
}

namespace IS.DaldeNia.Platform.Common
{
    public static class DateHelper
    {
        public static DateTime? StartOfDay(DateTime? date)
        {
            return date?.Date;
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>
        /// Сообщения исключения и всех вложенных
        /// </summary>
        public static string GetFullMessage(Exception ex)
        {
            var messages = new List<string>();
            for (; ex != null; ex = ex.InnerException)
            {
                messages.Add(ex.Message);
            }
            return string.Join(" ", messages);
        }
    }
}
