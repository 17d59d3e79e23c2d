// Stand-in for the DevExpress client side: one client object per control, named by its
// ClientInstanceName, found again by element id, so that it outlives its HTML being replaced.
var dx = {
    reg: function (name, id, events, callback) {
        window[name] = new dx.Control(id, events, callback);
    },
    fire: function (name, eventName) {
        return window[name].raise(eventName, {});
    },
    // Runs after WebForm's own bookkeeping of the callback, so that a handler may start another.
    done: function (result, name) {
        setTimeout(function () {
            var answer = JSON.parse(result), control = window[name];
            control.el().outerHTML = answer.html;
            for (var key in answer.props) control[key] = answer.props[key];
            control.raise('EndCallback', {});
        }, 0);
    },
    fail: function (message, name) {
        alert(message);
    },
    filter: function (name) {
        window[name].PerformCallback('dx:filter');
    },
    command: function (name, buttonID, key) {
        var e = window[name].raise('CommandButtonClick', { buttonID: buttonID, key: key, processOnServer: true });
        if (e.processOnServer && buttonID == 'Delete') window[name].PerformCallback('dx:delete:' + key);
    },
    Control: function (id, events, callback) {
        this.id = id;
        this.events = events;
        this.send = callback;
    }
};

dx.Control.prototype = {
    el: function () { return document.getElementById(this.id); },
    raise: function (eventName, e) {
        if (this.events[eventName]) this.events[eventName](this, e);
        return e;
    },
    // Sends the form's current values, not those that WebForm_InitCallback took at page load.
    PerformCallback: function (arg) {
        __theFormPostData = '';
        __theFormPostCollection = [];
        WebForm_InitCallback();
        this.send(arg);
    },
    GetText: function () {
        var el = this.el();
        if (el.tagName == 'SELECT') return el.selectedIndex < 0 ? '' : el.options[el.selectedIndex].text;
        return el.value !== undefined ? el.value : el.innerHTML;
    },
    SetText: function (text) {
        var el = this.el();
        if (el.value !== undefined && el.tagName != 'SELECT') el.value = text; else el.innerHTML = text;
    },
    GetValue: function () { return this.el().value; },
    SetSelectedIndex: function (index) { this.el().selectedIndex = index; },
    Show: function () { this.el().style.display = 'block'; },
    Hide: function () { this.el().style.display = 'none'; }
};
