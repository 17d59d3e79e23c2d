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
        window[name].callback('dx:filter');
    },
    command: function (name, buttonID, key) {
        var e = window[name].raise('CommandButtonClick', { buttonID: buttonID, key: key, processOnServer: true });
        if (e.processOnServer && buttonID == 'Delete') window[name].callback('dx:delete:' + key);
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
    // Sends the form's current values, not those of page load.
    callback: function (arg) {
        if (typeof (theForm) != 'undefined' && theForm.WebForm_InitCallback) {
            theForm.__theFormPostData = '';
            theForm.__theFormPostCollection = [];
            theForm.WebForm_InitCallback();
        } else if (typeof (WebForm_InitCallback) != 'undefined') {
            __theFormPostData = '';
            __theFormPostCollection = [];
            WebForm_InitCallback();
        }
        this.send(arg);
    },
    PerformCallback: function (arg) { this.callback(arg); },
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
    SetValue: function (value) { this.el().value = value; },
    GetSelectedItem: function () {
        var el = this.el();
        return el.selectedIndex < 0 ? null : { text: el.options[el.selectedIndex].text, value: el.value, index: el.selectedIndex };
    },
    SetSelectedIndex: function (index) { this.el().selectedIndex = index; },
    SetEnabled: function (enabled) { this.el().disabled = !enabled; },
    Focus: function () { this.el().focus(); },
    Show: function () { this.el().style.display = 'block'; },
    Hide: function () { this.el().style.display = 'none'; },
    SetVisible: function (visible) { if (visible) this.Show(); else this.Hide(); }
};
